/*
 * Collects diagnostic data for support requests. It gathers the name and executable path of each
 * running process that can be inspected, and the newest log text from a set of directories.
 * GetLogs walks the directories and calls GetLatestLog for each one, and each call spends its own
 * 500 KB budget, so every directory contributes separately. Failures are logged and swallowed, so
 * callers get partial or empty lists rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Sollenix.Commons.Extension;
using Sollenix.Commons.Files;
using Sollenix.Commons.Utils;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Settings;
using Sollenix.Support;
using Sollenix.UI.Utils.Native;

namespace Sollenix.Helpers
{
    public class SupportHelper
    {
        /// <summary>
        /// Per-directory budget in kilobytes, multiplied by 1024 below, so 500 gives 512000 bytes.
        /// </summary>
        public const int MAX_LOG_ITEM_SIZE_KB = 500;

        /// <summary>
        /// Used by GetLogs when the caller passes null locations.
        /// </summary>
        private static readonly List<string> LOGS_LOCATIONS =
            new List<string>
            {
                Locations.AgentLogDirectory,
                Locations.ServiceLogDirectory,
                Locations.ToolsLogDirectory
            };

        /// <summary>
        /// Retrieves the names and file paths of the running processes.
        /// </summary>
        /// <returns>List of the running processes that could be read.</returns>
        public static List<SupportTasks> GetActiveTasks()
        {
            List<SupportTasks> activeTasks = new List<SupportTasks>();

            Process[] activeProcesses = Process.GetProcesses();

            foreach (Process process in activeProcesses)
            {
                try
                {
                    string processName = process.ProcessName;
                    // Reading MainModule throws for processes this one cannot open, such as system
                    // processes. The catch skips those, so the result can hold fewer entries than
                    // there are processes.
                    string fileName = process.MainModule.FileName;

                    activeTasks.Add(new SupportTasks { Name = processName, Path = fileName });
                }
                catch (Exception ex)
                {
                    Logger.Warn("Error while getting active tasks. Error:{0}", ex);
                }
            }

            return activeTasks;
        }

        public static List<KeyValuePair<string, string>> GetLogs(List<string> locations)
        {
            List<KeyValuePair<string, string>> res = new List<KeyValuePair<string, string>>();

            // Null selects the default directories; an empty list yields an empty result.
            if (locations == null)
            {
                locations = LOGS_LOCATIONS;
            }

            foreach (string location in locations)
            {
                var latestLog = GetLatestLog(location);

                res.AddRange(latestLog);
            }

            return res;
        }

        /// <summary>
        /// Reads the newest log files of the directory,
        /// up to MAX_LOG_ITEM_SIZE_KB in total, taking the end of each file
        /// </summary>
        /// <param name="logDirectory">log directory</param>
        /// <returns>List of latest logs</returns>
        private static IEnumerable<KeyValuePair<string, string>> GetLatestLog(string logDirectory)
        {
            List<KeyValuePair<string, string>> item = new List<KeyValuePair<string, string>>();

            try
            {
                // Sorts newest first by creation time, and a file whose time can't be read gets
                // DateTime.MinValue and sorts last. A missing directory makes GetFiles throw,
                // which lands in the catch below.
                var arrayOrdered = Directory.GetFiles(logDirectory, "*.log").OrderByDescending(
                    x =>
                    {
                        try
                        {
                            FileInfo fi = new FileInfo(x);

                            return fi.CreationTime;
                        }
                        catch (Exception) { }

                        return DateTime.MinValue;
                    });

                int remainingSize = MAX_LOG_ITEM_SIZE_KB * 1024;

                foreach (string file in arrayOrdered)
                {
                    if (remainingSize <= 0)
                    {
                        return item;
                    }

                    FileInfo fi = new FileInfo(file);

                    long size = fi.Length;

                    // For example, with files of 300 KB and then 400 KB, the first is read whole,
                    // leaving 204800 bytes. Only the last 204800 bytes of the second are read, and
                    // a third file triggers the early return. sizeToRead never exceeds
                    // remainingSize, so it fits the int casts.
                    long sizeToRead = remainingSize >= size ? size : remainingSize;

                    string data = FileUtils.ReadLastBytesFromFile(file, (int)sizeToRead);

                    remainingSize -= (int)sizeToRead;

                    // Keys are bare file names, so equal names from different directories give
                    // duplicate keys in the combined list.
                    item.Add(new KeyValuePair<string, string>(Path.GetFileName(file), data));
                }

                return item;
            }
            catch (Exception ex)
            {
                // Entries added before the failure are still returned below.
                Logger.Error("Can't get logs from {0}\n Error:{1}", logDirectory, ex);
            }

            return item;
        }
    }
}
