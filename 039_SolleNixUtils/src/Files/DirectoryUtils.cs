namespace SolleNix.Utils.Files
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using SolleNix.Utils.Base.Logging;

    /// <summary>
    /// Folder helpers: listing, emptying, moving and opening folders. A folder that does not
    /// exist lists as empty.
    /// </summary>
    public static class DirectoryUtils
    {
        /// <summary>
        /// The paths of the files in the folder, with its subfolders when recursive.
        /// </summary>
        public static List<string> GetFiles(string directoryPath, bool recursive = true)
        {
            if (!Directory.Exists(directoryPath))
            {
                return new List<string>();
            }

            return Directory.GetFiles(directoryPath, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).ToList();
        }

        public static List<string> GetDirectories(string directoryPath)
        {
            return Directory.Exists(directoryPath) ? Directory.GetDirectories(directoryPath).ToList() : new List<string>();
        }

        /// <summary>
        /// Deletes what the folder holds and keeps the folder; returns false when something could
        /// not be deleted.
        /// </summary>
        public static bool TryEmptyDirectory(string directoryPath)
        {
            bool emptied = true;
            foreach (var file in GetFiles(directoryPath, false))
            {
                emptied &= TryDelete(() => File.Delete(file), file);
            }

            foreach (var directory in GetDirectories(directoryPath))
            {
                emptied &= TryDelete(() => Directory.Delete(directory, true), directory);
            }

            return emptied;
        }

        public static void ClearDirectoryAndSubDirectories(string directoryPath)
        {
            TryEmptyDirectory(directoryPath);
        }

        /// <summary>
        /// Deletes each folder with what it holds, logging instead of throwing.
        /// </summary>
        public static void DeleteQuietly(List<string> directoryPaths)
        {
            foreach (var directory in directoryPaths.Where(Directory.Exists))
            {
                TryDelete(() => Directory.Delete(directory, true), directory);
            }
        }

        /// <summary>
        /// Moves the files of one folder into another (made when missing), replacing files of the
        /// same name.
        /// </summary>
        public static void MoveFilesToDirectory(string sourceDirectory, string targetDirectory)
        {
            Directory.CreateDirectory(targetDirectory);
            foreach (var file in GetFiles(sourceDirectory, false))
            {
                string target = Path.Combine(targetDirectory, Path.GetFileName(file));
                if (File.Exists(target))
                {
                    File.Delete(target);
                }

                File.Move(file, target);
            }
        }

        /// <summary>
        /// Copies the files of one folder into another (made when missing) through the given copy, which takes the
        /// source and the target path.
        /// </summary>
        public static void CopyFilesToDirectory(string sourceDirectory, string targetDirectory, Action<string, string> copyFile)
        {
            Directory.CreateDirectory(targetDirectory);
            foreach (var file in GetFiles(sourceDirectory, false))
            {
                copyFile(file, Path.Combine(targetDirectory, Path.GetFileName(file)));
            }
        }

        /// <summary>
        /// Shows the folder in the system's file manager.
        /// </summary>
        public static void OpenDirectory(string directoryPath)
        {
            Directory.CreateDirectory(directoryPath);
            Process.Start(new ProcessStartInfo(directoryPath) { UseShellExecute = true });
        }

        private static bool TryDelete(Action delete, string path)
        {
            try
            {
                delete();
                return true;
            }
            catch (Exception e)
            {
                Logger.Verbose("Cannot delete {0}: {1}", path, e.Message);
                return false;
            }
        }
    }
}
