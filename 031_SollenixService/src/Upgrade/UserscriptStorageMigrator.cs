namespace Sollenix.Service.Upgrade
{
    using System;
    using System.IO;

    using SolleNix.Utils.Base.Files;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Utils;

    /// <summary>
    /// Moves userscript and extension data files from the old userscripts directory to the new directories
    /// </summary>
    internal static class UserscriptStorageMigrator
    {
        #region private fields

        private const string UserscriptFilePrefix = "user_";

        private const string ConfigFileSuffix = ".config";

        #endregion

        #region public methods

        /// <summary>
        /// Merges userscripts and extensions from the old directory to the new ones
        /// </summary>
        /// <param name="oldUserscriptsDirectoryPath">Old userscripts directory path</param>
        /// <param name="newUserscriptsDirectoryPath">New userscripts directory path</param>
        /// <param name="newExtensionDirectoryPath">New extension directory path</param>
        public static void Merge(string oldUserscriptsDirectoryPath, string newUserscriptsDirectoryPath, string newExtensionDirectoryPath)
        {
            // A failure outside the per-file handling, such as a failed directory listing, is
            // logged quietly so the upgrade can continue; if the userscript pass fails this way,
            // the extension pass is not run.
            try
            {
                // Copy userscripts to new userscripts directory
                MergeUserscriptsOrExtensions(oldUserscriptsDirectoryPath, newUserscriptsDirectoryPath, IsUserscriptFilePath);

                // Copy extensions to new extension directory
                MergeUserscriptsOrExtensions(oldUserscriptsDirectoryPath, newExtensionDirectoryPath, IsExtensionFilePath);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, StringResources.FailedToMoveOldGmStorages);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Copies user files from the old directory to the new one
        /// If file is not exists in the target directory - just moves it
        /// If file is exists in the target directory - we copy the newer one
        /// </summary>
        /// <param name="sourceDirectoryPath">Source directory path we want to move data from</param>
        /// <param name="targetDirectoryPath">Target directory path we want to move data to</param>
        /// <param name="isSpecificFileFunc">Func to check if the file is a specific file for us</param>
        private static void MergeUserscriptsOrExtensions(string sourceDirectoryPath, string targetDirectoryPath, Func<string, bool> isSpecificFileFunc)
        {
            // A missing old directory is normal for users who never had one, so only a verbose
            // message is logged.
            if (!Directory.Exists(sourceDirectoryPath))
            {
                Logger.Verbose(StringResources.OldUserscriptsDirectoryNotFound, sourceDirectoryPath);
                return;
            }

            // Get all files from the source directory
            var sourceFilePaths = Directory.GetFiles(sourceDirectoryPath);

            var copiedOrReplacedFilesCount = 0;
            var skippedFilesCount = 0;

            // Starting to move all files
            foreach (var sourceFilePath in sourceFilePaths)
            {
                // Both passes scan the same source directory, and each pass handles only the files
                // its predicate accepts; other files are left where they are.
                if (!isSpecificFileFunc(sourceFilePath))
                {
                    continue;
                }

                // Errors are caught per file, so one locked or broken file does not stop the rest
                // from being moved.
                try
                {
                    // Move source file to target directory
                    var replaced = MoveFileToTargetDirectory(sourceFilePath, targetDirectoryPath);

                    if (replaced)
                    {
                        copiedOrReplacedFilesCount++;
                    }
                    else
                    {
                        skippedFilesCount++;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Warn(StringResources.FailedToMigrateGmStorageFile, sourceFilePath, ex);
                }
            }

            // Files that failed are not counted, so zero here can also mean that every matching
            // file failed.
            if (copiedOrReplacedFilesCount == 0 && skippedFilesCount == 0)
            {
                Logger.Verbose(StringResources.NothingToMigrateInGmStorageDirectory, sourceDirectoryPath);
                return;
            }

            Logger.Info(StringResources.MigrationFinishedResults, copiedOrReplacedFilesCount, targetDirectoryPath,
                skippedFilesCount);
        }


        /// <summary>
        /// Moves source file to target directory
        /// </summary>
        /// <param name="sourceFilePath">Source file path</param>
        /// <param name="targetDirectoryPath">Target directory path</param>
        /// <returns>true if file was moved or replaced</returns>
        private static bool MoveFileToTargetDirectory(string sourceFilePath, string targetDirectoryPath)
        {
            // The target keeps the source file name, which is what the exists check and the
            // timestamp comparison rely on.
            var targetFilePath = Path.Combine(targetDirectoryPath, Path.GetFileName(sourceFilePath));

            // If file is not exists in the target directory - just move
            if (!File.Exists(targetFilePath))
            {
                // The target directory is made only when a file actually has to be moved into it.
                Directory.CreateDirectory(targetDirectoryPath);
                File.Move(sourceFilePath, targetFilePath);
                Logger.Info(StringResources.MigrationFileMoved, sourceFilePath, targetFilePath);
                return true;
            }

            // If file is exists in the target directory we copy the newer one

            var sourceDateTime = File.GetLastWriteTimeUtc(sourceFilePath);
            var targetDateTime = File.GetLastWriteTimeUtc(targetFilePath);
            // The newer file wins by UTC write time; when the times are equal the target is kept.
            var copiedFromOldGstorages = sourceDateTime > targetDateTime;

            if (copiedFromOldGstorages)
            {
                // Fix target file if read only to copy newer version
                FileUtils.TryFixReadOnlyOrHiddenFile(targetFilePath);

                // Copy file from source directory to target
                File.Copy(sourceFilePath, targetFilePath, true);
                Logger.Info(StringResources.MigrationFileMigrated, targetFilePath, sourceFilePath);
            }
            else
            {
                Logger.Info(StringResources.MigrationFileSkipped, sourceFilePath, targetFilePath);
            }

            // Delete source file
            FileUtils.DeleteQuietly(sourceFilePath);

            // False means the target copy was kept, which the caller counts as skipped.
            return copiedFromOldGstorages;
        }

        /// <summary>
        /// Is file a userscript storage file by file name
        /// </summary>
        /// <param name="filePath">File path to check</param>
        /// <returns>true if this is file storage file</returns>
        private static bool IsUserscriptFilePath(string filePath)
        {
            return StringUtils.StartsWithIgnoreCase(Path.GetFileName(filePath), Constants.UserscriptStorageFilesPrefix);
        }

        /// <summary>
        /// Is file an Extension storage file by file name
        /// </summary>
        /// <param name="filePath">File path to check</param>
        /// <returns>true if this is file storage file</returns>
        private static bool IsExtensionFilePath(string filePath)
        {
            var fileName = Path.GetFileName(filePath);
            // Extension files need both the prefix and the config suffix; userscript files are
            // picked by their prefix alone.
            return StringUtils.StartsWithIgnoreCase(fileName, Constants.ExtensionStorageFilesPrefix)
                && StringUtils.EndsWithIgnoreCase(fileName, Constants.ExtensionStorageConfigFilSuffix);
        }

        #endregion
    }
}
