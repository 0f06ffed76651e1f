namespace SolleNix.Utils.Files
{
    using System;
    using System.IO;

    /// <summary>
    /// Represents temporary directory. Has a <see cref="IDisposable"/> implementation.
    /// </summary>
    public class TempDirectory : IDisposable
    {
        private readonly string baseTempDirectoryPath;

        private readonly string directoryId;

        /// <summary>
        /// Gets the temp directory path.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TempDirectory"/> class.
        /// </summary>
        /// <param name="isLocalAppDataSubDir">True to use the LocalApplicationData as the base temp local path; otherwise use the Path.GetTempPath().</param>
        /// <param name="subDirectory">The sub directory path to use. Has a default value as "SolleNix".</param>
        private TempDirectory(bool isLocalAppDataSubDir, string subDirectory)
        {
            var systemPath = isLocalAppDataSubDir
                             ? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                             : System.IO.Path.GetTempPath();

            // A null subDirectory throws, and a rooted subDirectory replaces systemPath entirely.
            this.baseTempDirectoryPath = System.IO.Path.Combine(systemPath, subDirectory);

            // This does nothing if the folder already exists, so all instances share one base
            // folder, and nested subDirectory parts are created too.
            Directory.CreateDirectory(this.baseTempDirectoryPath);

            // The "N" format gives 32 hex digits with no hyphens, giving each instance its own
            // folder name.
            this.directoryId = Guid.NewGuid().ToString("N");

            this.Path = System.IO.Path.Combine(this.baseTempDirectoryPath, $"{this.directoryId}");

            Directory.CreateDirectory(this.Path);
        }

        /// <summary>
        /// Creates a temp folder with the specified sub directory path in Path.GetTempPath()
        /// or in the Environment.SpecialFolder.LocalApplicationData.
        /// </summary>
        /// <param name="isLocalAppDataSubDir">True to create the sub directory in the Environment.SpecialFolder.LocalApplicationData; otherwise use in the Path.GetTempPath().</param>
        /// <param name="subDirectory">The sub directory path to use.</param>
        /// <returns>Returns a new instance of the <see cref="TempDirectory"/>.</returns>
        public static TempDirectory Create(bool isLocalAppDataSubDir = false, string subDirectory = "SolleNix")
        {
            return new TempDirectory(isLocalAppDataSubDir, subDirectory);
        }

        /// <summary>
        /// Disposes the sub directory.
        /// </summary>
        public void Dispose()
        {
            if (string.IsNullOrWhiteSpace(this.Path))
            {
                return;
            }

            // Only this instance's folder is passed, so the shared base folder and other
            // instances' folders are left in place.
            DirectoryUtils.TryEmptyDirectory(this.Path);
        }
    }
}
