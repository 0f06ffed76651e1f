/*
 * Holds two static helpers for installer start-up. The first asks the Windows service controller
 * whether a named driver is in the running state. The second finds other running copies of the
 * installer and ends those whose product version differs from this process. Both catch every
 * exception and log it, so neither throws to the caller; the driver check answers true on failure,
 * while the process sweep just stops.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;

namespace SolleNix.Utils.Installer.Commons
{
    public abstract class WorkaroundUtilsBase
    {
        #region Constants

        /// <summary>
        /// Matched against the sc query output, so only a driver whose state says running counts;
        /// an installed but stopped driver reports false.
        /// </summary>
        private const string DRIVER_RUNNING_MARKER = "RUNNING";

        #endregion

        #region Constructor

        protected WorkaroundUtilsBase()
        {
        }

        #endregion

        #region Service methods

        public static bool IsTdiDriverRegistered(string tdiDriverName)
        {
            try
            {
                // Quotes are stripped so the name can be wrapped in one pair of quotes and stays a
                // single argument to sc; a null name becomes an empty one.
                string safeDriverName = (tdiDriverName ?? string.Empty).Replace("\"", string.Empty);
                string serverLogOutput = WindowsTools.ExecuteCommand("sc", "query \"" + safeDriverName + "\"");

                Logger.Info("SC command output is: {1}{0}", serverLogOutput, Environment.NewLine);

                if (StringUtils.Contains(serverLogOutput, DRIVER_RUNNING_MARKER))
                {
                    Logger.Info("TDI driver is registered");
                    return true;
                }

                Logger.Info("TDI driver is not registered");
                return false;
            }
            catch (Exception ex)
            {
                Logger.Error("Error on checking whether TDI driver is registered: {0}.", ex);
                // A failed check is answered as registered, so callers treat an unknown state the
                // same as a running driver.
                return true;
            }
        }

        public static void KillInstallerProcess(string setupText)
        {
            try
            {
                Logger.Info("Check for an installation run.");

                List<Process> processes = ProcessUtils.FindAllProcesses(setupText, true);

                Process current = Process.GetCurrentProcess();
                Process myParent = ProcessUtils.GetParentProcess(current);

                // Without the current main module there is no version to compare with, so nothing
                // is killed.
                ProcessModule currentModule = current.MainModule;

                if (currentModule == null)
                {
                    Logger.Info("KillInstallerProcess: MainModule is null.");
                }
                else
                {
                    string currentProductVersion = currentModule.FileVersionInfo.ProductVersion;

                    foreach (Process otherProc in processes)
                    {
                        try
                        {
                            // Only live processes whose file description is exactly SolleNix go
                            // on; a null MainModule also fails this test and is skipped.
                            if (otherProc.MainModule?.FileVersionInfo.FileDescription != "SolleNix" ||
                                otherProc.HasExited) continue;
                        }
                        catch (System.ComponentModel.Win32Exception)
                        {
                            Logger.Info("Skip 64-bit app {0}", otherProc.ProcessName);
                            continue;
                        }

                        if (myParent != null && myParent.Id == otherProc.Id)
                        {
                            Logger.Info("Skip main parent process {0}", otherProc.ProcessName);
                            continue;
                        }

                        // A candidate for which a parent process is found is left alone; only one
                        // without a found parent can reach the version check.
                        Process setupParent = ProcessUtils.GetParentProcess(otherProc);
                        if (setupParent != null)
                        {
                            Logger.Info("Skip setup parent process {0}", otherProc.ProcessName);
                            continue;
                        }

                        // A process with the same product version as this one, this process
                        // included, is kept, and any other version is killed. MainModule is read
                        // here outside the inner try, so an exception at this point ends the whole
                        // sweep through the outer catch.
                        string otherProductVersion = otherProc.MainModule.FileVersionInfo.ProductVersion;
                        if (otherProductVersion == currentProductVersion)
                        {
                            Logger.Info("Skip self process {0}", otherProc.ProcessName);
                            continue;
                        }

                        Logger.Info(
                            "Try to kill process {0}, because self version is {1} but the process has {2}",
                            otherProc.ProcessName, currentProductVersion, otherProductVersion);
                        ProcessUtils.Kill(otherProc);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Info("Can't kill the existing installer process", ex);
            }
        }

        #endregion
    }
}
