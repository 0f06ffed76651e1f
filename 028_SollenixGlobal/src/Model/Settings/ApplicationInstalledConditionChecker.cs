/*
 * Decides whether an application counts as installed. It tries, in order, the configured
 * registry-key or file-path conditions, then an explicit executable path, and finally whether any
 * running process name is a prefix of one of the given executable names. Running process names are
 * cached in a shared static list that is refreshed at most every three seconds under a lock, so
 * many checks in a row reuse one process scan. Any exception during the check yields false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Windows;
using RegistryUtils = SolleNix.Utils.Windows.RegistryUtils;

namespace Sollenix.Global.Model.Settings
{
    public static class ApplicationInstalledConditionChecker
    {
        private const int RUNNING_PROCESSES_SCAN_PERIOD_SECONDS = 3;
        /// <summary>
        /// Starts at MinValue so the first call always performs a scan.
        /// </summary>
        private static DateTime m_LastTimeRunningProcessesUpdated = DateTime.MinValue;
        /// <summary>
        /// This list is the shared cache and also the lock object, and callers receive this same
        /// instance.
        /// </summary>
        private static readonly List<string> RUNNING_PROCESSES = new List<string>();

        #region Public methods

        /// <summary>
        /// Check if some browser is installed
        /// </summary>
        /// <param name="installedConditions">Conditions of installation</param>
        /// <param name="executableNames">List of executable names</param>
        /// <param name="executablePath">Executable path</param>
        /// <returns>True, if browser is installed</returns>
        public static bool IsInstalled(List<ApplicationInstalledCondition> installedConditions, List<string> executableNames, string executablePath)
        {
            try
            {
                // check conditions
                if (installedConditions != null)
                {
                    // Any stops at the first satisfied condition, so later registry or file checks
                    // are skipped.
                    if (installedConditions.Any(IsSatisfied))
                        return true;
                }

                // check if executable exists
                if (!string.IsNullOrEmpty(executablePath) && File.Exists(executablePath))
                    return true;

                // check if executable is running
                if (IsRunningAny(executableNames))
                    return true;

                return false;
            }
            catch
            {
                // A failure in any step, such as a registry or file access error, is reported as
                // not installed instead of propagating.
                return false;
            }
        }

        #endregion

        private static bool IsRunningAny(List<string> executableNames)
        {
            if (executableNames == null)
                return false;

            return executableNames.Any(IsRunning);
        }

        private static bool IsRunning(string executableName)
        {
            var runningProcesses = GetRunningProcesses();

            // The match is a case-insensitive prefix test, so process name "chrome" matches
            // executable name "chrome.exe", since ProcessName has no extension.
            return runningProcesses.Any(processName => executableName.IndexOf(processName, StringComparison.InvariantCultureIgnoreCase) == 0);
        }

        private static List<string> GetRunningProcesses()
        {
            lock (RUNNING_PROCESSES)
            {
                // If the last scan was 2 seconds ago, the cached list is returned without
                // rescanning.
                if (DateTime.Now.Subtract(m_LastTimeRunningProcessesUpdated) < TimeSpan.FromSeconds(RUNNING_PROCESSES_SCAN_PERIOD_SECONDS))
                    return RUNNING_PROCESSES;

                try
                {
                    RUNNING_PROCESSES.Clear();

                    var processes = Process.GetProcesses();
                    foreach (var process in processes)
                    {
                        try
                        {
                            // Reading ProcessName can throw for a process that has already exited,
                            // and such processes are skipped.
                            RUNNING_PROCESSES.Add(process.ProcessName);
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Warn("Cannot get running processes: {0}", ex);
                }
                finally
                {
                    // Set in finally so that even a failed scan is not retried until the period
                    // passes, leaving the list partly filled or empty meanwhile.
                    m_LastTimeRunningProcessesUpdated = DateTime.Now;
                }
            }

            return RUNNING_PROCESSES;
        }

        private static bool IsSatisfied(ApplicationInstalledCondition condition)
        {
            if (condition == null)
                return false;

            switch (condition.Type)
            {
                case ApplicationInstalledCondition.ConditionType.RegistryKey:
                    {
                        return RegistryUtils.IsRegistryKeyExists(condition.Pattern);
                    }
                case ApplicationInstalledCondition.ConditionType.FilePath:
                    {
                        // Patterns may contain %VAR% environment variables, which are expanded
                        // before the existence check.
                        var expandedPath = Environment.ExpandEnvironmentVariables(condition.Pattern);
                        return File.Exists(expandedPath);
                    }
            }

            // Any other condition type counts as unsatisfied.
            return false;
        }
    }
}
