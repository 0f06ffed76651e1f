/*
 * Immutable holder pairing a library name with the version recorded in metadata and the version
 * read from the file itself. The constructor fixes all three values, and none is checked for null.
 */
namespace Sollenix.Commons.Application
{
    public class LibraryValidationInfo
    {
        private readonly string libraryName;
        private readonly string metadataVersion;
        private readonly string fileVersion;

        public string LibraryName => this.libraryName;

        public string MetadataVersion => metadataVersion;

        public string FileVersion => fileVersion;

        public LibraryValidationInfo(string libraryName, string metadataVersion, string fileVersion)
        {
            this.libraryName = libraryName;
            this.metadataVersion = metadataVersion;
            this.fileVersion = fileVersion;
        }
    }
}
