/*
 * Finds the browser process that started this host and removes stale copies of the host's own
 * executable. The static constructor runs once, before any member is first used. It takes the
 * current process's parent and, when that parent is a known proxy helper, steps one level further
 * up, then stores the result for the accessors. RunCleanup goes through every process sharing the
 * current process name and kills each other one whose working set is under 1 MiB.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using Sollenix.BrowserExtensionHost;

namespace HostLauncher
{
    /// <summary>
    /// Utilites to work with processes for current host
    /// </summary>
    internal static class ProcessCleaner
    {
            #region Fields

        /// <summary>
        /// These are matched as substrings of the parent's process name; a match marks the parent
        /// as an intermediate launcher whose own parent is the real browser.
        /// </summary>
        private static readonly string[] _browserProcessNameSubstrings = new[]
            {
                BrowserExtensionHostConstants.TKHELPER_EXE,
                BrowserExtensionHostConstants.MICROSOFTEDGE_EXE,
                BrowserExtensionHostConstants.OPERA_EXE,
                BrowserExtensionHostConstants.VIVALDI_EXE,
            };

        /// <summary>
        /// Working set threshold
        /// </summary>
        private const int START_WORKING_THRESHOLD = 1024 * 1024;

        /// <summary>
        /// Set once by the static constructor; null when no parent could be found.
        /// </summary>
        private static Process _parentProcess;

        /// <summary>
        /// The parent's ProcessName with the EXE constant appended, or an empty string when no
        /// parent was found.
        /// </summary>
        private static string _parentProcessName;

        #endregion

        #region Accessors

        internal static Process GetParentProcess()
        {
            return _parentProcess;
        }

        private static void SetParentProcess(Process process)
        {
            _parentProcess = process;
        }

        internal static string GetParentProcessName()
        {
            return _parentProcessName;
        }

        private static void SetParentProcessName(string name)
        {
            _parentProcessName = name;
        }

        #endregion

        #region Internal static methods
        internal static void RunCleanup()
        {
            Logger.InfoBeforeCall(null, BrowserExtensionHostConstants.INDENTIFY_BROWSER_PROCESS, SimpleFunctionNames.DEFAULT);
            try
            {
                // An exception from the search or from a kill is logged below and not rethrown.
                ProcessUtils.WithCurrentProcess(KillAllConnectorProxyProcesses);
            }
            catch (Exception ex)
            {
                Logger.Error(BrowserExtensionHostConstants.INDENTIFY_BROWSER_PROCESS_ERROR, ex);
            }
            Logger.InfoAfterCall(null, BrowserExtensionHostConstants.INDENTIFY_BROWSER_PROCESS, SimpleFunctionNames.DEFAULT);
        }

        #endregion

        #region Private static methods
        #region KillAllConnectorProxyProcesses
        /// <summary>
        /// Doesn't work with WebKit, because connectorProxy launches only once in that case
        /// </summary>
        /// <param name="process"></param>
        private static void KillAllConnectorProxyProcesses(Process process)
        {
            var currentProcessId = process.Id;
            var processName = process.ProcessName;

            // Declared outside the try so the finally block can dispose the processes that were
            // found, even if a kill throws partway through the list.
            List<Process> processes = null;

            try
            {
                processes = ProcessUtils.FindAllProcesses(processName, false);
                foreach (var p in processes)
                {
                    KillConnectorProxyProcess(p, currentProcessId);
                }
            }
            finally
            {
                ProcessUtils.DisposeAll(processes);
            }

        }

        private static void KillConnectorProxyProcess(Process p, int id)
        {
            // Logged before filtering, so the current process and the processes that are kept also
            // appear in the log.
            Logger.Info(BrowserExtensionHostConstants.BROWSER_PROCESS_FOUND, p.Id, p.WorkingSet64);

            if (p.Id == id)
            {
                return;
            }

            // For example, a copy using 819,200 bytes is under the 1,048,576 threshold and is
            // killed; one using 2,000,000 bytes is kept.
            if (p.WorkingSet64 >= START_WORKING_THRESHOLD)
            {
                return;
            }

            Logger.Warn(BrowserExtensionHostConstants.KILLING_WAITING_BROWSER_PROCESSES);
            ProcessUtils.Kill(p);
        }
        #endregion

        #region IdentifyBrowserProcess
        static ProcessCleaner()
        {
            ProcessUtils.WithCurrentProcess(IdentifyBrowserProcess);
        }

        private static void IdentifyBrowserProcess(Process process)
        {
            var parentProcess = ProcessUtils.GetParentProcess(process);

            if (parentProcess == null)
            {
                Logger.Warn(BrowserExtensionHostConstants.BROWSER_PROCESS_NOT_FOUND);
                SetParentProcess(null);
                SetParentProcessName(string.Empty);
                return;
            }

            var browserProcess = GetAndCheckBrowserProcess(parentProcess);

            Logger.Info(BrowserExtensionHostConstants.BROWSER_PROCESS_NAME_FOUND, browserProcess.ProcessName);
            SetParentProcess(browserProcess);
            SetParentProcessName(GetParentProcess().ProcessName + BrowserExtensionHostConstants.EXE);
        }
        /// <summary>
        /// Returns the process unchanged unless its name matches a proxy substring. In that case it
        /// returns the process's parent, or the process itself when the parent lookup gives null,
        /// so a non-null input never yields null.
        /// </summary>
        private static Process GetAndCheckBrowserProcess(Process process)
        {
            if (!IsBrowserProxyProcess(process))
            {
                return process;
            }

            Logger.Verbose(BrowserExtensionHostConstants.WRONG_BROWSER_PROCESS, process.ProcessName, process.Id);

            // that means process is a proxy process like tkhelper.exe, we need to get the browser process which called it
            return ProcessUtils.GetParentProcess(process) ?? process;
        }

        private static bool IsBrowserProxyProcess(Process proc)
        {
            foreach (var substr in _browserProcessNameSubstrings)
            {
                if (StringUtils.Contains(proc.ProcessName, substr))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
        #endregion
    }
}
