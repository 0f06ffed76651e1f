namespace SolleNix.Utils.Files
{
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// Name and version of one component file of the application, read from the file's version
    /// resource when the object is made. A file that is missing or has no version resource has a
    /// null Version.
    /// </summary>
    public class FileMetadata
    {
        public FileMetadata(string path)
        {
            Path = path;
            FileName = System.IO.Path.GetFileName(path);
            if (File.Exists(path))
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
                Version = info.FileVersion;
                ProductVersion = info.ProductVersion;
            }
        }

        public string Path { get; }

        public string FileName { get; }

        public string Version { get; }

        public string ProductVersion { get; }

        public override string ToString()
        {
            return string.Format("{0}: {1}", FileName, Version ?? "not found");
        }
    }
}
