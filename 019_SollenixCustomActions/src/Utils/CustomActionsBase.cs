/*
 * Gives MSI custom action classes static, protected helpers that act on the machine directly. They
 * stop or wait for processes and the Windows service, edit Run, RunOnce and StartupApproved
 * registry values, register URI schemes, create or touch shortcuts, change service and
 * certificate-chain timeouts, and move or delete installer logs. No state is shared beyond
 * constants. CheckRunningProcesses builds a comma-joined list of running process names, and
 * CheckForShowRebootWarning warns for any non-empty string it is given. Several steps log failures
 * with QuietWarn instead of throwing, so one failed item does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Windows;

namespace SolleNix.Utils.CustomActions
{
    /// <summary>
    /// Steps the MSI custom actions share: processes and the service, autostart and RunOnce
    /// entries, URI schemes, shortcuts, installer logs and the application id.
    /// </summary>
    public class CustomActionsBase
    {
        /// <summary>
        /// Used under either hive: RemoveFromAutostart picks the hive, while AddToAutostart writes
        /// only under the current user.
        /// </summary>
        private const string RUN_KEY = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string RUN_ONCE_KEY = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";
        /// <summary>
        /// RemoveFromStartupApproved deletes the value name from this key in both hives where
        /// present.
        /// </summary>
        private const string STARTUP_APPROVED_KEY = @"Software\Microsoft\Windows\CurrentVersion\Explorer\StartupApproved\Run";
        /// <summary>
        /// This key is only opened, never created, so its timeouts change only where the key
        /// already exists.
        /// </summary>
        private const string CHAIN_ENGINE_CONFIG_KEY = @"SOFTWARE\Microsoft\Cryptography\OID\EncodingType 0\CertDllCreateCertificateChainEngine\Config";
        private const string APP_ID_VALUE_NAME = "AppId";
        private const string INSTALLER_LOG_PATTERN = "*.log";
        /// <summary>
        /// A service still running after these 30 seconds is logged, not treated as an error.
        /// </summary>
        private const int SERVICE_STOP_TIMEOUT_SECONDS = 30;
        /// <summary>
        /// Each killed or awaited process gets up to 5 seconds. The WaitForExit result is not
        /// checked, so the loop moves on after a timeout.
        /// </summary>
        private const int PROCESS_STOP_TIMEOUT_MS = 5000;
        /// <summary>
        /// With no items, this shell event tells the shell that file associations changed, which
        /// prompts it to refresh icons.
        /// </summary>
        private const int SHCNE_ASSOCCHANGED = 0x08000000;
        /// <summary>
        /// Passed straight to GetParentProcesses as the cap on how many ancestors to return.
        /// </summary>
        private const int PARENT_PROCESS_MAX_CHAIN = 20;

        /// <summary>
        /// Product codes of the MSI packages this product has shipped (x64 and x86).
        /// </summary>
        protected static class ProductCodes
        {
            public static readonly List<string> SOLLENIX_MSI_LIST = new List<string>
            {
                "{F7E7F6C0-052C-4290-927B-97B6A6314405}",
                "{CDBE98B5-2DB2-4AEF-B495-8929F317A01E}"
            };
        }

        [DllImport("shell32.dll")]
        private static extern void SHChangeNotify(int eventId, uint flags, IntPtr item1, IntPtr item2);

        /// <summary>
        /// Wraps the one name in an array so the service process goes through the same kill, wait
        /// and log path as UI processes.
        /// </summary>
        protected static void KillServiceProcesses(string processName) => KillUiProcesses(new[] { processName });

        protected static void KillUiProcesses(string[] processNames)
        {
            // SelectMany flattens every match of every name into one sequence. A name with no
            // process adds nothing, and an empty array kills nothing.
            foreach (Process process in processNames.SelectMany(n => ProcessUtils.FindAllProcesses(n)))
            {
                // The try is per process, so a process that has already exited or denies access
                // does not stop the others from being killed.
                try
                {
                    Logger.Info("Kill process {0} ({1}).", process.ProcessName, process.Id);
                    process.Kill();
                    // Waiting after Kill gives the process time to release its files before the
                    // caller continues.
                    process.WaitForExit(PROCESS_STOP_TIMEOUT_MS);
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex, "Cannot kill process {0}", process.ProcessName);
                }
            }
        }

        /// <summary>
        /// Only waits and never kills. With two matching processes the call can block for up to 10
        /// seconds.
        /// </summary>
        protected static void WaitFroProcessStop(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                Logger.Info("Wait for process {0} ({1}) to stop.", processName, process.Id);
                process.WaitForExit(PROCESS_STOP_TIMEOUT_MS);
            }
        }

        protected static void WaitForServiceStop(ServiceController service)
        {
            try
            {
                // The exception type is written in full because both System and
                // System.ServiceProcess declare a TimeoutException.
                service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(SERVICE_STOP_TIMEOUT_SECONDS));
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                Logger.Info("Service {0} did not stop in {1} s.", service.ServiceName, SERVICE_STOP_TIMEOUT_SECONDS);
            }

            // Refresh reloads the controller's cached status, so Status read afterwards is current
            // even after a timeout.
            service.Refresh();
        }

        protected static bool CheckIsServiceExist(string serviceName)
        {
            // Scans every installed service with a case-insensitive name match.
            return ServiceController.GetServices().Any(s => string.Equals(s.ServiceName, serviceName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Upgrades (<paramref name="minor"/> set, or not a first install) replace files that a
        /// running service or UI holds; those processes are named in <paramref name="message"/>,
        /// which schedules the reboot warning. Empty when nothing runs.
        /// </summary>
        protected static bool CheckRunningProcesses(string minor, bool isFirstInstall, out string message)
        {
            // Set before the try so the out value is defined on every return path, including the
            // early and failing ones.
            message = string.Empty;
            try
            {
                // A first install with minor empty replaces no files, so it succeeds with an empty
                // message.
                if (isFirstInstall && string.IsNullOrEmpty(minor))
                {
                    return true;
                }

                // Only these two names are checked. With just Sollenix running the message is
                // "Sollenix"; with both running it is "JalroNor,Sollenix".
                List<string> running = new[] { "JalroNor", "Sollenix" }.Where(n => Process.GetProcessesByName(n).Length > 0).ToList();
                message = string.Join(",", running);
                Logger.Info("Running processes: {0}.", message);
                // Returns true whether or not anything runs; the message, not the result, carries
                // the list.
                return true;
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Cannot check running processes");
                // False only when something inside the try throws.
                return false;
            }
        }

        protected static void CheckParentProcesses(out string parentProcessChain)
        {
            // A null result becomes an empty list and so an empty string. Three ancestors A, B, C
            // give "A <- B <- C".
            parentProcessChain = string.Join(" <- ", (ProcessUtils.GetParentProcesses(PARENT_PROCESS_MAX_CHAIN) ?? new List<Process>()).Select(p => p.ProcessName));
            Logger.Info("Parent process chain: {0}.", parentProcessChain);
        }

        protected static string CurrentApplicationId(string registryKey)
        {
            // The success flag is dropped; a missing key or value yields null.
            GetApplicationId(registryKey, out string appId);
            return appId;
        }

        protected static bool GetApplicationId(string registryKey, out string appId)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryKey, false))
            {
                // A missing key leaves appId null through key?., and a value of a non-string
                // registry type becomes null through as.
                appId = key?.GetValue(APP_ID_VALUE_NAME) as string;
            }

            Logger.Info("Application id: {0}.", appId);
            // True only for a present, non-empty string value.
            return !string.IsNullOrEmpty(appId);
        }

        /// <summary>
        /// For "%NAME%rest" returns "%NAME%" and sets <paramref name="nameOfProperty"/> to NAME.
        /// </summary>
        protected static string GetPropertyValueByPath(string path, out string nameOfProperty)
        {
            // The closing % is searched from index 1 so the opening one is not found again. For
            // "%APPDIR%bin" this gives end = 7.
            int end = path.StartsWith("%") ? path.IndexOf('%', 1) : -1;
            if (end < 0)
            {
                // Thrown both for a path without a leading % and for one with no closing %.
                throw new ArgumentException("The path does not start with a %PROPERTY% token: " + path);
            }

            // For end = 7 this takes six characters, giving APPDIR, and the return below gives
            // "%APPDIR%". A path starting "%%" gives an empty name.
            nameOfProperty = path.Substring(1, end - 1);
            return path.Substring(0, end + 1);
        }

        /// <summary>
        /// Writes the Run value unless the NORUN property <paramref name="noRun"/> is set (any value, as
        /// Windows Installer reads a set property).
        /// </summary>
        protected static void AddToAutostart(string noRun, string valueName, string autostartPath, string executableName)
        {
            // Whitespace counts as set, since only null and empty are treated as unset.
            if (!string.IsNullOrEmpty(noRun))
            {
                Logger.Info("Autostart of {0} is not requested.", executableName);
                return;
            }

            // CreateSubKey opens the key or creates it, and SetValue overwrites an existing value
            // of the same name.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RUN_KEY))
            {
                Logger.Info("Setting autostart path to {0}", autostartPath);
                key.SetValue(valueName, autostartPath, RegistryValueKind.String);
            }
        }

        protected static void RemoveFromAutostart(bool isMachineWide, string valueName)
        {
            // OpenSubKey returns null for a missing key, so key?. skips the deletion in that case.
            using (RegistryKey key = (isMachineWide ? Registry.LocalMachine : Registry.CurrentUser).OpenSubKey(RUN_KEY, true))
            {
                // Passing false makes DeleteValue ignore a missing value, so removal can run
                // repeatedly without error.
                key?.DeleteValue(valueName, false);
            }
        }

        protected static void RemoveFromStartupApproved(string valueName)
        {
            foreach (RegistryKey hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey key = hive.OpenSubKey(STARTUP_APPROVED_KEY, true))
                {
                    key?.DeleteValue(valueName, false);
                }
            }
        }

        protected static void RemoveRunOnce(params string[] valueNames)
        {
            // Only the machine-wide RunOnce key is used. A missing key skips every deletion, and
            // no names means nothing is deleted.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RUN_ONCE_KEY, true))
            {
                foreach (string valueName in valueNames)
                {
                    key?.DeleteValue(valueName, false);
                }
            }
        }

        protected static void IncreaseServicesPipeTimeout()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control", true))
            {
                // 120000 ms is two minutes for the service control manager to wait on a service
                // start; Windows reads this value at boot.
                key?.SetValue("ServicesPipeTimeout", 120000, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Shortens the certificate chain URL retrieval timeouts, where the configuration exists.
        /// </summary>
        protected static void DecreaseClrRetrievalSignatureCheckRegistry()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(CHAIN_ENGINE_CONFIG_KEY, true))
            {
                if (key == null)
                {
                    Logger.Info("Configuration does not exist, change config not performed.");
                    return;
                }

                // Both values are in milliseconds: 200 for each URL fetch and 500 in total across
                // a chain's revocation fetches.
                key.SetValue("ChainUrlRetrievalTimeoutMilliseconds", 200, RegistryValueKind.DWord);
                key.SetValue("ChainRevAccumulativeUrlRetrievalTimeoutMilliseconds", 500, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Registers each scheme (name -> "URL:" description) for the current user to open the
        /// launcher, unless it already points there.
        /// </summary>
        protected static void RegisterUserUrlSchemeIfNeeded(string launcherPath, Dictionary<string, string> schemes)
        {
            // Quoting keeps paths and URIs with spaces as single arguments. C:\App\launch.exe
            // becomes "C:\App\launch.exe" "%1".
            string command = $"\"{launcherPath}\" \"%1\"";
            foreach (KeyValuePair<string, string> scheme in schemes)
            {
                // Both keys are created if missing, so on a new scheme the comparison reads null
                // and the scheme gets registered.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + scheme.Key))
                using (RegistryKey commandKey = key.CreateSubKey(@"shell\open\command"))
                {
                    // On a case-insensitive match, the description and URL Protocol values are
                    // left untouched.
                    if (string.Equals(commandKey.GetValue(null) as string, command, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    Logger.Info("Register URI scheme {0}.", scheme.Key);
                    key.SetValue(null, scheme.Value);
                    // An empty URL Protocol value is what marks the class as a URI scheme for the
                    // shell.
                    key.SetValue("URL Protocol", string.Empty);
                    commandKey.SetValue(null, command);
                }
            }
        }

        /// <summary>
        /// Touches the shortcut on the common desktop and in the common Programs menu, so that the
        /// shell reloads its icon.
        /// </summary>
        protected static void RefreshShortcuts(string shortcutFileName)
        {
            foreach (Environment.SpecialFolder folder in new[] { Environment.SpecialFolder.CommonDesktopDirectory, Environment.SpecialFolder.CommonPrograms })
            {
                string shortcut = Path.Combine(Environment.GetFolderPath(folder), shortcutFileName);
                if (File.Exists(shortcut))
                {
                    // Only the timestamp changes; a missing shortcut is skipped, not created.
                    File.SetLastWriteTime(shortcut, DateTime.Now);
                }
            }
        }

        protected static void RefreshIconCacheInActiveUserSession(string appPath)
        {
            Logger.Info("Refresh icon cache for {0}.", appPath);
            // appPath is only logged. The notice covers all associations, not just this
            // application.
            SHChangeNotify(SHCNE_ASSOCCHANGED, 0, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Creates a desktop shortcut to <paramref name="executableName"/> in the install folder,
        /// through the Windows Script Host shell.
        /// </summary>
        protected static void CreateProgramDesktopShortcut(string installLocation, string shortcutFileName, string executableName)
        {
            string target = Path.Combine(installLocation, executableName);
            string shortcutPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), shortcutFileName);
            // With true, GetTypeFromProgID throws when the ProgID is not registered, instead of
            // returning null.
            dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell", true));
            dynamic shortcut = shell.CreateShortcut(shortcutPath);
            shortcut.TargetPath = target;
            shortcut.WorkingDirectory = installLocation;
            // ",0" selects the first icon in the executable.
            shortcut.IconLocation = target + ",0";
            // Nothing is written to disk until Save.
            shortcut.Save();
        }

        /// <summary>
        /// Moves the installer logs of the temp folder whose names start with <paramref name="logPrefix"/>
        /// into the application's Logs folder.
        /// </summary>
        protected static void MoveInstallerLogToAppFolder(string applicationName, string logPrefix)
        {
            // CreateDirectory does nothing when the Logs folder already exists.
            string logsDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), applicationName, "Logs");
            Directory.CreateDirectory(logsDirectory);
            // A prefix of Setup matches Setup*.log directly in the temp folder.
            foreach (string log in Directory.GetFiles(Path.GetTempPath(), logPrefix + INSTALLER_LOG_PATTERN))
            {
                string destination = Path.Combine(logsDirectory, Path.GetFileName(log));
                try
                {
                    // Overwrite replaces a same-named log already in Logs. If only the delete
                    // fails, the log stays in both folders.
                    File.Copy(log, destination, true);
                    File.Delete(log);
                }
                catch (IOException ex)
                {
                    Logger.QuietWarn(ex, "Cannot move installer log {0}", log);
                }
            }
        }

        /// <summary>
        /// Deletes the installer logs older than a week from the application's temp folder.
        /// </summary>
        protected static void RemoveOldSollenixInstallerLogs(string applicationName)
        {
            // This is a subfolder of temp named after the application, not the Logs folder that
            // MoveInstallerLogToAppFolder fills.
            string directory = Path.Combine(Path.GetTempPath(), applicationName);
            if (!Directory.Exists(directory))
            {
                return;
            }

            // Compared with local time, top level only: a log last written 8 days ago is deleted,
            // one written 6 days ago is kept.
            foreach (string log in Directory.GetFiles(directory, INSTALLER_LOG_PATTERN).Where(f => File.GetLastWriteTime(f) < DateTime.Now.AddDays(-7)))
            {
                DeleteFileQuietly(log);
            }
        }

        /// <summary>
        /// Kills the service process still holding files, then deletes the install folder.
        /// </summary>
        protected static void RemoveInstallFolder(string installLocation, string serviceProcessName)
        {
            // A null, empty or absent location returns here, before any process is killed.
            if (string.IsNullOrEmpty(installLocation) || !Directory.Exists(installLocation))
            {
                return;
            }

            // The kill comes first so the service's open files do not block the recursive delete.
            KillServiceProcesses(serviceProcessName);
            try
            {
                // A failure partway can leave some files already removed; it is only logged.
                Directory.Delete(installLocation, true);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Cannot remove install folder {0}", installLocation);
            }
        }

        protected static void ClearDirectoryQuietly(string directory, string searchPattern)
        {
            if (!Directory.Exists(directory))
            {
                return;
            }

            // Only files directly in the folder that match the pattern are deleted; subfolders are
            // left.
            foreach (string file in Directory.GetFiles(directory, searchPattern))
            {
                DeleteFileQuietly(file);
            }
        }

        /// <summary>
        /// A scheduled restart (the running processes CheckRunningProcesses named) is told to the user.
        /// </summary>
        protected static void CheckForShowRebootWarning(string scheduleRestart)
        {
            // Any non-empty text, such as "Sollenix", leads to the warning.
            if (string.IsNullOrEmpty(scheduleRestart))
            {
                return;
            }

            Logger.Info("Reboot is required because of running processes: {0}.", scheduleRestart);
            // The box is modal, so the custom action waits until the user presses OK.
            MessageBox.Show("Restart the computer to finish the installation.", "Sollenix", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private static void DeleteFileQuietly(string file)
        {
            try
            {
                // Any exception, such as one for a locked or read-only file, is logged and ignored
                // so the caller's loop goes on.
                File.Delete(file);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Cannot delete {0}", file);
            }
        }
    }
}
