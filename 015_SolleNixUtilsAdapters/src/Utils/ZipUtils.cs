namespace SolleNix.Utils.Base.Utils
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using SolleNix.Utils.Base.Logging;

    /// <summary>
    /// Utils for works with zip files
    /// </summary>
    public static class ZipUtils
    {
        /// <summary>
        /// Creates an archive from <paramref name="paths"/>
        /// </summary>
        /// <param name="paths"> The collection of paths for zipping </param>
        /// <param name="zipPath"> Destination path to create archive </param>
        /// <returns><c>true</c> if zip successful, <c>false</c> otherwise</returns>
        public static bool Zip(List<string> paths, string zipPath)
        {
            try
            {
                // Create overwrites any existing file at zipPath. Disposing writes the central
                // directory, so an exception before disposal can leave a truncated archive.
                using (ZipStorer zip = ZipStorer.Create(zipPath, ""))
                {
                    foreach (string path in paths)
                    {
                        // Paths that are neither an existing file nor an existing directory are
                        // skipped without an error. Every top-level path is added at the archive
                        // root.
                        ZipPath(path, zip);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("Error zipping files: {0}", ex);
                return false;
            }
        }

        /// <summary>
        /// Extracts all or specified files from archive to directory
        /// </summary>
        /// <param name="zipPath">Zip path</param>
        /// <param name="toPath">Directory to extract</param>
        /// <param name="entryFilename">File to extract not regarding the file folders
        /// but only to name of the file.
        /// If null, then all archive will be extracted</param>
        /// <returns><c>true</c> if unzip successful, <c>false</c> otherwise</returns>
        public static bool UnZip(string zipPath, string toPath, string entryFilename = null)
        {
            try
            {
                using (ZipStorer zip = ZipStorer.Open(zipPath, FileAccess.Read))
                {
                    foreach (var entry in zip.ReadCentralDir())
                    {
                        // Only an exact, case-sensitive match on the full stored name is
                        // extracted, folder part included. Every matching entry is extracted, not
                        // just the first.
                        if (string.IsNullOrEmpty(entryFilename) || entry.FilenameInZip.Equals(entryFilename))
                        {
                            string destinationPath = Path.Combine(toPath, entry.FilenameInZip);
                            // Entries whose name contains ".." or is rooted could resolve outside
                            // toPath; those entries are skipped and the rest still extract.
                            if (!IsInsideDirectory(toPath, destinationPath))
                            {
                                Logger.Error("Skipping archive entry outside of the destination directory: {0}", entry.FilenameInZip);
                                continue;
                            }

                            zip.ExtractFile(entry, destinationPath);
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("Error on unpacking files: {0}", ex);
                return false;
            }
        }

        private static bool IsInsideDirectory(string baseDirectory, string path)
        {
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
            // Without the trailing separator, "C:\out" would also match "C:\outside\x" as a
            // prefix.
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                fullBase += Path.DirectorySeparatorChar;
            }

            return Path.GetFullPath(path).StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        private static void ZipPath(string path, ZipStorer zip, string parentDirectoryInZip = "")
        {
            if (Directory.Exists(path))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(path);

                DirectoryInfo[] directories = dirInfo.GetDirectories();
                foreach (var directory in directories)
                {
                    // Subdirectories are added before files. Empty directories produce no entries
                    // because only files are added.
                    ZipPath(directory.FullName, zip, Path.Combine(parentDirectoryInZip, directory.Name));
                }

                FileInfo[] files = dirInfo.GetFiles();
                foreach (var file in files)
                {
                    ZipPath(file.FullName, zip, parentDirectoryInZip);
                }

                return;
            }

            if (File.Exists(path))
            {
                // Stored names are built with Path.Combine, so nested entries use the platform
                // separator. Two top-level paths that share a file name create duplicate entries.
                zip.AddFile(ZipStorer.Compression.Deflate, path, Path.Combine(parentDirectoryInZip, Path.GetFileName(path)), "");
            }
        }
    }
}
