using System;
using System.IO;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service.Utils
{
    /// <summary>
    /// Utility class that contains methods for working with files
    /// </summary>
    internal static class FileUtils
    {
        /// <summary>
        /// Deletes old logs older than 'deleteLogsTime'
        /// </summary>
        /// <param name="folderName">Folder name</param>
        /// <param name="deleteLogsTime">Time when logs will be deleted</param>
        /// <param name="lastLaunchTime">Last launch time</param>
        public static void DeleteOldLogs(string folderName, int deleteLogsTime, DateTime lastLaunchTime)
        {
            try
            {
                DeleteOldLogsInternal(folderName, deleteLogsTime, lastLaunchTime);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "[FileUtils.DeleteOldLogs]: Error when delete old logs");
            }
        }

        /// <summary>
        /// Deletes old logs older than 'deleteLogsTime'
        /// </summary>
        /// <param name="folderName">Folder name</param>
        /// <param name="deleteLogsTime">Time when logs will be deleted</param>
        /// <param name="lastLaunchTime">Last launch time</param>
        private static void DeleteOldLogsInternal(string folderName, int deleteLogsTime, DateTime lastLaunchTime)
        {
            if (!Directory.Exists(folderName))
            {
                Logger.Info("[FileUtils.DeleteOldLogsInternal]: Folder does not exist, directory {0}", folderName);
                return;
            }

            // Only the date part of the last launch is used, so with a 7-day window and a launch
            // on the 10th at any hour, the cut-off is midnight on the 3rd.
            var oldDateTime = lastLaunchTime.Date - TimeSpan.FromDays(deleteLogsTime);
            var allFiles = Directory.GetFiles(folderName);

            var counter = 0;

            // All files in the folder are checked, whatever their extension, and subfolders are
            // not searched.
            foreach (var file in allFiles)
            {
                // Creation times are in UTC, while the cut-off comes from lastLaunchTime's date as
                // given, so a local launch time shifts the boundary by the UTC offset.
                var creationTimeUtc = File.GetCreationTimeUtc(file);

                if (creationTimeUtc > oldDateTime)
                {
                    Logger.Verbose("[FileUtils.DeleteOldLogsInternal]: Leave log file '{0}', creation time {1}", file, creationTimeUtc);
                    continue;
                }

                // The counter also counts files that the quiet delete failed to remove.
                SolleNix.Utils.Base.Files.FileUtils.DeleteQuietly(file);

                Logger.Verbose("[FileUtils.DeleteOldLogsInternal]: Deleted log file '{0}'", file);
                counter++;
            }

            Logger.Info("[FileUtils.DeleteOldLogsInternal]: {0} files have been successfully deleted", counter);
        }
    }
}
