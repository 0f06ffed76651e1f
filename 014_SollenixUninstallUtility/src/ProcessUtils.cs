/*
 * Finds running processes by name and kills them. Errors are logged and never thrown, so callers
 * can chain these calls freely, as in FindProcesses(...).ForEach(KillProcess).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Sollenix.Shared;

namespace Sollenix.UninstallUtility
{
    public static class ProcessUtils
    {
        /// <summary>
        /// Matching is case-insensitive against Process.ProcessName, which has no ".exe" suffix. If
        /// enumeration fails, the matches collected so far are returned.
        /// </summary>
        public static List<Process> FindProcesses(string processName)
        {
            var result = new List<Process>();
            try
            {
                var processes = Process.GetProcesses();
                foreach (var process in processes)
                {
                    if (process.ProcessName.Equals(processName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        result.Add(process);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
            return result;
        }

        public static void KillProcess(Process process)
        {
            try
            {
                Logger.WriteLogRecord("Try to kill process: {0}", process.ProcessName);
                process.Kill();
                // Waits up to 5000 ms. A timeout is turned into an exception so it is logged the
                // same way as a failed kill.
                if (!process.WaitForExit(5 * 1000))
                {
                    throw new Exception("Process killing take too long...");
                }
                Logger.WriteLogRecord("Process kiled");
            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Can't kill process");
                Logger.WriteException(ex);
            }
        }
    }
}
