/*
 * Windows Installer custom actions that install, upgrade, roll back and uninstall the application.
 * Each entry point is a static method marked [CustomAction] that takes the MSI Session and routes
 * logging into it through SetLogs. It then runs a fixed sequence of helper steps inside one try
 * block and logs and swallows any exception; nearly every path returns Success. Actions pass data
 * to each other through session properties: PermanentActions writes SCHEDULE_RESTART for
 * OnMajorUpgradeInitialize, OnFirstInstall writes PARENT_PROCESS_CHAIN, and the uninstall dialog
 * writes REMOVE_SETTINGS and REMOVE_BACKUPS before RemoveUserDataIfNeeded reads them. The helpers
 * stop the service and UI processes, run the tools executable for driver and certificate work,
 * edit HKLM and HKCR keys, copy and delete files, and schedule RunOnce commands for paths still
 * locked. m_IsFirstInstall, m_LocalTraceListener and WindowsTools.msiSession are static state
 * shared between calls made in the same loaded class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.CustomActions;
using SolleNix.Utils.Common;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils;
using Sollenix.CustomActions.Utils;
using SolleNix.Utils.Files;
using Sollenix.CustomActions.Utils;
using Action = System.Action;

namespace Sollenix.CustomActions
{
    public class CustomActions : CustomActionsBase
    {
        #region Const
        // Variable properties
        private const string MINOR = "MINOR";
        /// <summary>
        /// Session property that CheckRunningProcessesInternal fills with the message from
        /// CheckRunningProcesses. OnMajorUpgradeInitialize later hands it to
        /// CheckForShowRebootWarning, so it only holds something once PermanentActions has run in
        /// the same session.
        /// </summary>
        private const string SCHEDULE_RESTART = "SCHEDULE_RESTART";
        /// <summary>
        /// The five MAJORDIALOG* names are session properties read only by ShowRebootWarning.
        /// Unlike the uninstall dialog texts in GetLocalizationData, they get no fallback text when
        /// unset.
        /// </summary>
        private const string MAJORDIALOGCAPTION = "MAJORDIALOGCAPTION";
        private const string MAJORDIALOGMESSAGE = "MAJORDIALOGMESSAGE";
        private const string MAJORDIALOGHINT = "MAJORDIALOGHINT";
        private const string MAJORDIALOGOK = "MAJORDIALOGOK";
        private const string MAJORDIALOGCANCEL = "MAJORDIALOGCANCEL";
        /// <summary>
        /// Session property forwarded unchanged as the first argument of AddToAutostart when the
        /// install finalizes.
        /// </summary>
        private const string NO_RUN = "NORUN";

        /// <summary>
        /// Search patterns passed to ClearDirectoryQuietly by UpgradeCleanup; the .lnk pattern also
        /// drives the start menu scan in OnUpgradeOrReinstall.
        /// </summary>
        private const string LNK_SEARCH_PATTERN = "*.lnk";
        private const string CHM_SEARCH_PATTERN = "*.chm";

        /// <summary>
        /// One second, shared by each named pipe connect in CloseRunningApps and by both the
        /// request and read/write timeouts of the uninstall HTTP callback.
        /// </summary>
        private const int UNINSTALL_CALLBACK_TIMEOUT_MS = 1000;

        /// <summary>
        /// File looked for at the top level of a candidate extraction folder; its presence is what
        /// marks the folder as belonging to this package.
        /// </summary>
        private const string CA_ASSEMBLY_FILE_NAME = "Sollenix.CustomActions.dll";

        /// <summary>
        /// Default WiX SFXCA temp-extraction subdirectory name under Windows Installer cache.
        /// Format: MSI{random hex}.tmp-{pid:x8}-{tick_high:x8}-{tick:x8}
        /// </summary>
        private const string SFXCA_DIR_NAME_PREFIX = "MSI";
        /// <summary>
        /// Second test in IsSfxcaExtractionDirName: besides starting with SFXCA_DIR_NAME_PREFIX,
        /// the name must contain this segment anywhere, ignoring case.
        /// </summary>
        private const string SFXCA_DIR_NAME_SEGMENT = ".tmp-";

        /// <summary>
        /// Library file names that CopySciterLibsToExecutableFolder copies from the x64 or x86
        /// subfolder up into the install folder.
        /// </summary>
        private static readonly List<string> SCITER_LIBS = new List<string>
        {
            "sciter-webview.dll",
            "sciter.dll"
        };

        /// <summary>
        /// Maps a scheme name to its protocol description. RegisterUserUrlSchemeIfNeeded receives
        /// the whole map, and RemoveRegisteredUriSchemes walks its keys on uninstall, so a scheme
        /// added here is both registered and removed. The consts it reads are declared further
        /// down, which works because consts are compile-time values.
        /// </summary>
        private static readonly Dictionary<string, string> REGISTERED_URI_SCHEMES = new Dictionary<string, string>
        {
            { SOLLENIX_URI_SCHEME, SOLLENIX_URL_PROTOCOL_VALUE },
            { SDNS_URI_SCHEME, SDNS_URL_PROTOCOL_VALUE }
        };

        /// <summary>
        /// Switches passed to the tools executable (certificate removal, driver cleanup scheduling,
        /// driver uninstall) and to the browser extension host (unregister). ARG_DRV_CLEANUP_REBOOT
        /// is the only public one.
        /// </summary>
        private const string ARG_REMOVE_CERTIFICATES = "/removeCert";
        public const string ARG_DRV_CLEANUP_REBOOT = "/drv_cleanup_reboot";
        private const string ARG_UNINSTALL_DRV = "/uninstallDrv";
        private const string ARG_UNREGISTER_HOST = "/unregister";

        /// <summary>
        /// Paths that begin with the %INSTALLLOCATION% token. GetPathToFileInternal replaces the
        /// token with the session property of that name, so the property must end with a backslash
        /// for the file name to join correctly.
        /// </summary>
        private const string PATH_TO_TOOLS = "%INSTALLLOCATION%Sollenix.Tools.exe";
        private const string PATH_TO_HOST = "%INSTALLLOCATION%Sollenix.BrowserExtensionHost.exe";
        /// <summary>
        /// Scheme key names under HKEY_CLASSES_ROOT, filled into REGISTRY_KEY_HKCR_TEMPLATE.
        /// </summary>
        private const string SOLLENIX_URI_SCHEME = "sollenix";
        private const string SDNS_URI_SCHEME = "sdns";

        /// <summary>
        /// Subfolder names under the install folder; CopySciterLibsToExecutableFolder picks one by
        /// OS bitness.
        /// </summary>
        private const string X64_SPECIAL_FOLDER = "x64";
        private const string X86_SPECIAL_FOLDER = "x86";

        /// <summary>
        /// ExtractSciterUiArchive looks for this archive in the install folder and unpacks it into
        /// SCITER_UI_FOLDER, a path relative to the install folder.
        /// </summary>
        private const string SCITER_OUTPUT_FILE_NAME = "sciter_output.bin";
        private const string SCITER_UI_FOLDER = @"SciterOutput\UI";

        // Values for the REGISTERED_URI_SCHEMES
        private const string SOLLENIX_URL_PROTOCOL_VALUE = "URL:Sollenix custom Protocol";
        /// <summary>
        /// Descriptions paired with each scheme in REGISTERED_URI_SCHEMES.
        /// </summary>
        private const string SDNS_URL_PROTOCOL_VALUE = "URL:Sollenix SDNS Protocol ";

        /// <summary>
        /// Subfolder of the install folder that CleanupNssDirectory deletes after a major or minor
        /// upgrade.
        /// </summary>
        private const string NSS_DIRECTORY = "nss";

        /// <summary>
        /// Main diagtrack registry key name
        /// </summary>
        private static readonly string DATA_COLLECTION =  RegistryConstants.HKLM_SOFTWARE_KEY + @"\Policies\Microsoft\Windows\DataCollection";

        /// <summary>
        /// Main diagtrack registry key name
        /// </summary>
        private static readonly string DATA_COLLECTION_CURRENT_VERSION = RegistryConstants.HKLM_SOFTWARE_KEY + @"\Microsoft\Windows\CurrentVersion\Policies\DataCollection";

        /// <summary>
        /// Advertising info registry key name
        /// </summary>
        private static readonly string ADVERTISING_INFO = RegistryConstants.HKLM_SOFTWARE_KEY + @"\Policies\Microsoft\Windows\AdvertisingInfo";

        /// <summary>
        /// Windows defender spynet key
        /// </summary>
        private static readonly string WINDOWS_DEFENDER_SPYNET = RegistryConstants.HKLM_SOFTWARE_KEY + @"\Policies\Microsoft\Windows Defender\Spynet";

        /// <summary>
        /// Push service keys
        /// </summary>
        private static readonly string PUSH_SVC = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\dmwappushservice";
        /// <summary>
        /// Both service key variants are listed, and RemoveBlockingWindowsTrackingData handles each
        /// entry separately.
        /// </summary>
        private static readonly string PUSH_SVC_ALTERNATIVE = @"HKEY_LOCAL_MACHINE\CurrentControlSet\Services\dmwappushsvc";
        

        // Registry keys and values
        private static readonly string DIAG_TRACK = @"\SYSTEM\CurrentControlSet\Services\DiagTrack";

        /// <summary>
        /// Each entry pairs a registry key and value name with the data written while tracking is
        /// blocked; the comment above each entry shows that data. The service Start entries also
        /// carry START_AUTOMATICAL. RemoveBlockingWindowsTrackingData reads the values back through
        /// GetValueData(true) and GetValueData(false). Static readonly fields are initialized in
        /// text order, so this list must stay below DATA_COLLECTION, DIAG_TRACK and the other key
        /// strings it reads, or they would still be null here. The int and string consts declared
        /// below it are unaffected.
        /// </summary>
        private static readonly List<WindowsTrackingRegistryData> WINDOWS_TRACKING_REGISTRY_DATAS =
            new List<WindowsTrackingRegistryData>
            {
                // DWORD (REG_DWORD) "AllowTelemetry" = 0;
                new WindowsTrackingRegistryData(DATA_COLLECTION, ALLOW_TELEMETRY, 0),
                // DWORD (REG_DWORD) "AllowTelemetry" = 0;
                new WindowsTrackingRegistryData(DATA_COLLECTION_CURRENT_VERSION, ALLOW_TELEMETRY, 0),
                // DWORD (REG_DWORD) "Start" = 3;
                new WindowsTrackingRegistryData(DIAG_TRACK, START, START_MANUAL, START_AUTOMATICAL),
                // DWORD (REG_DWORD) "DisabledByGroupPolicy" = 1;
                new WindowsTrackingRegistryData(ADVERTISING_INFO, DISABLED_BY_GROUP_POLICY, 1),
                // DWORD (REG_DWORD) "SubmitSamplesConsent" = 2;
                new WindowsTrackingRegistryData(WINDOWS_DEFENDER_SPYNET, SUBMIT_SAMPLES_CONSENT, 2),
                // DWORD (REG_DWORD) "Start" = 3;
                new WindowsTrackingRegistryData(PUSH_SVC, START, START_MANUAL, START_AUTOMATICAL),
                new WindowsTrackingRegistryData(PUSH_SVC_ALTERNATIVE, START, START_MANUAL, START_AUTOMATICAL)
            };

        /// <summary>
        /// Start key value for DiagTrack manual value
        /// </summary>
        private const int START_MANUAL = 3;

        /// <summary>
        /// Start key value for DiagTrack Default value for Windows 10
        /// </summary>
        private const int START_AUTOMATICAL = 2;

        /// <summary>
        /// Allow telemetry
        /// </summary>
        private const string ALLOW_TELEMETRY = "AllowTelemetry";

        /// <summary>
        /// Start
        /// </summary>
        private const string START = "Start";

        /// <summary>
        /// Submit samples consent
        /// </summary>
        private const string SUBMIT_SAMPLES_CONSENT = "SubmitSamplesConsent";

        /// <summary>
        /// Disabled by group policy
        /// </summary>
        private const string DISABLED_BY_GROUP_POLICY = "DisabledByGroupPolicy";

        /// <summary>
        /// Prefix passed to MoveInstallerLogToAppFolder during temp-file cleanup.
        /// </summary>
        private const string LOG_FILE_PREFIX = "SolleNix_";


        /// <summary>
        /// Example: for the sollenix scheme the two templates give
        /// HKEY_CLASSES_ROOT\sollenix\shell\open\command. RemoveRegisteredUriSchemes compares the
        /// value of that key with the launcher path.
        /// </summary>
        private const string REGISTRY_KEY_HKCR_TEMPLATE = @"HKEY_CLASSES_ROOT\{0}";
        private const string REGISTRY_KEY_HKCR_SCHEME_COMMAND_TEMPLATE = @"{0}\shell\open\command";

        /// <summary>
        /// Session property holding the shortcut name; RefreshShortcutsInternal appends ".lnk" to
        /// it.
        /// </summary>
        private const string APPLICATION_SHORTCUT_NAME = "APPLICATIONSHORTCUTNAME";

        /// <summary>
        /// Extensions are compared without the dot and case-sensitively in MoveAppData; matching
        /// files stay in the old folder and are not copied.
        /// </summary>
        private static readonly List<string> EXCLUDING_EXTENSION = new List<string>
        {
            "txt",
            "log"
        };

        /// <summary>
        /// File names deleted quietly from the install folder by UpgradeCleanup, whether or not
        /// each one exists.
        /// </summary>
        private static readonly List<string> LEGACY_FILES = new List<string>
        {
            "init.bin",
            "ProtocolFilters.dll",
            "nfapi.dll",
            "Sollenix.Domain.dll",
            "Sollenix.Proxy.dll",
            "Sollenix.Db.dll",
            "Sollenix.Html.dll",
            "Sollenix.Http.dll",
            "Sollenix.TaskbarIcon.dll",
            "DynamicDataDisplay.dll",
            "PresentationFramework.Aero.dll"
        };

        /// <summary>
        /// Process names passed to KillUiProcesses by PermanentActions and OnInstallFinalize.
        /// </summary>
        private static readonly string[] UI_PROCESSES_NAMES_TO_KILL = {
            "Sollenix",
            "Sollenix.BrowserExtensionHost"
        };

        // Registry values names
        private const string REGISTRY_VALUE_NAME_DELETING_TDI_DRIVER_FILE = "DeleteTDIDriver";

        /// <summary>
        /// Example: for C:\P the value becomes cmd /q /c rmdir /s /q "C:\P". It is stored under
        /// RunOnce so the folder is removed on the next startup, after files locked now are
        /// released.
        /// </summary>
        private const string REGISTRY_VALUE_DELETING_DIR_TEMPLATE = "cmd /q /c rmdir /s /q \"{0}\"";

        /// <summary>
        /// RunOnce value names: DeleteSollenixDir holds the install folder removal and
        /// DeleteAppSollenixDir the data folder removal. RemoveRunOnceInternal clears both at the
        /// next install initialize, so a pending removal does not delete a fresh installation after
        /// a reboot.
        /// </summary>
        private const string REGISTRY_VALUE_NAME_DELETING_SOLLENIX_DIR = "DeleteSollenixDir";
        private const string REGISTRY_VALUE_NAME_DELETING_APP_SOLLENIX_DIR = "DeleteAppSollenixDir";

        /// <summary>
        /// Both the session property name and the name of the one folder under Constants.AppPath
        /// that the backups-only and except-backups modes single out.
        /// </summary>
        private const string REMOVE_BACKUPS = "REMOVE_BACKUPS";
        private const string BACKUPS_DIRECTORY_NAME = "Backups";

        /// <summary>
        /// Value name shared by every command AddCommandInRegistryToDeletePaths writes;
        /// RemoveRunOnceInternal deletes it at install initialize.
        /// </summary>
        private const string REGISTRY_VALUE_NAME_DELETING_APP_SOLLENIX_DATA = "DeleteAppSollenixData";
        /// <summary>
        /// AddCommandInRegistryToDeletePaths chooses one of these per path, joins the results with
        /// " &amp; " and wraps them with RUN_COMMANDS_WRAPPER_TEMPLATE.
        /// </summary>
        private const string DELETE_DIRECTORY_COMMAND_TEMPLATE = "rd /s /q \"{0}\"";
        private const string DELETE_FILE_COMMAND_TEMPLATE = "del /f /q /a \"{0}\"";
        private const string RUN_COMMANDS_WRAPPER_TEMPLATE = "cmd /q /c {0}";
        #endregion Const

        #region Fields

        /// <summary>
        /// Indicates that this is first install on this machine.
        /// </summary>
        private static bool m_IsFirstInstall = false;

        /// <summary>
        /// Actions for the three modes that delete something. UninstallCleanupMode.RemoveNothing
        /// has no entry, so RemoveUserDataIfNeeded must return before the lookup; indexing with
        /// RemoveNothing would throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<UninstallCleanupMode, Action> CLEANUP_MODE_ACTIONS = new Dictionary<UninstallCleanupMode, Action>
        {
            { UninstallCleanupMode.RemoveBackupsOnly, RemoveBackupsOnly },
            { UninstallCleanupMode.RemoveEverythingExceptBackups, RemoveEverythingExceptBackups },
            { UninstallCleanupMode.RemoveEverything, RemoveEverything }
        };

        #endregion Fields

        #region Properties

        /// <summary>
        /// trace listener for MSI output
        /// </summary>
        private static LocalTraceListener m_LocalTraceListener = null;

        #endregion Properties

        #region Private methods

        /// <summary>
        /// Guards the check-and-set of m_LocalTraceListener, so two threads cannot both install a
        /// listener.
        /// </summary>
        private static readonly object LOGGER_SYNC = new object();

        /// <summary>
        /// Deletes the marker file at Locations.MsiSignalErrorFile at the start of install and
        /// uninstall initialize, so a marker left by an earlier run does not carry over.
        /// </summary>
        private static void ResetMsiErrorFile()
        {
            FileUtils.DeleteQuietly(Locations.MsiSignalErrorFile);
        }

        /// <summary>
        /// Launcher path still holding the %INSTALLLOCATION% token; callers resolve it through
        /// GetPathToFileInternal before use.
        /// </summary>
        private static string PathToLauncher
        {
            get
            {
                return "%INSTALLLOCATION%" + Constants.LauncherExecutableName;
            }
        }

        /// <summary>
        /// The first call wins. It builds a LocalTraceListener on that session and hands it to
        /// Logger; later calls return at once, even with a different session object. Most actions
        /// call this first so their log lines reach the MSI log.
        /// </summary>
        private static void SetLogs(Session session)
        {
            lock (LOGGER_SYNC)
            {
                if (m_LocalTraceListener != null)
                    return;

                m_LocalTraceListener = new LocalTraceListener(session);

                Logger.SetCustomListener(m_LocalTraceListener);
            }

        }

        #endregion Private methods

        #region Public properties


        /// <summary>
        /// Marks the run as a first install for later actions in the same loaded class and stores
        /// the parent process chain from CheckParentProcesses in PARENT_PROCESS_CHAIN. If anything
        /// throws, the property stays unset but the action still returns Success.
        /// </summary>
        [CustomAction]
        public static ActionResult OnFirstInstall(Session session)
        {
            SetLogs(session);

            Logger.Info("On first install actions begin.");

            try
            {
                // Set before CheckParentProcesses, so an exception there still leaves the flag
                // true for CheckRunningProcessesInternal.
                m_IsFirstInstall = true;

                string parentProcessChain;

                CheckParentProcesses(out parentProcessChain);
                
                session["PARENT_PROCESS_CHAIN"] = parentProcessChain;
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error in first install actions");
            }

            Logger.Info("First install actions successfully finished.");

            return ActionResult.Success;
        }

        /// <summary>
        /// Cleans up processes before files are replaced. Running apps are first asked to close
        /// through their pipes, then the code waits for the main process, and only after that are
        /// the UI processes killed. CheckRunningProcessesInternal runs last to write
        /// SCHEDULE_RESTART; its result is discarded, so this action returns Success in every case.
        /// </summary>
        [CustomAction]
        public static ActionResult PermanentActions(Session session)
        {
            SetLogs(session);

            Logger.Info("Permanent actions begin.");

            try
            {
                // Leftover extraction folders from earlier runs are removed first; the folder
                // hosting this running assembly is skipped inside that method.
                RemoveOrphanedSfxcaExtractions(session);
                CloseRunningApps();

                // Waits on the process named Sollenix, giving it time to act on the CLOSE message
                // before KillUiProcesses ends whatever is still running.
                WaitFroProcessStop("Sollenix");

                KillUiProcesses(UI_PROCESSES_NAMES_TO_KILL);

                CheckProgramDataVariable();

                CheckRunningProcessesInternal(session);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error in permanent actions");
            }

            Logger.Info("Permanent actions successfully finished.");

            return ActionResult.Success;
        }

        /// <summary>
        /// Passes the MINOR property and the first-install flag to CheckRunningProcesses. The
        /// message is stored in SCHEDULE_RESTART even when the check fails; PermanentActions does
        /// not act on the returned Failure.
        /// </summary>
        private static ActionResult CheckRunningProcessesInternal(Session session)
        {
            string message;

            bool result = CheckRunningProcesses(session[MINOR], m_IsFirstInstall, out message);

            session[SCHEDULE_RESTART] = message;

            if (!result)
            {
                return ActionResult.Failure;
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Makes sure the service is stopped. If the service is not registered, or is already
        /// stopped, any JalroNor processes are still killed. Otherwise a stop is requested unless
        /// one is already pending, WaitForServiceStop waits, and the processes are killed only if
        /// the status is still not Stopped. OnInstallFinalize and UninstallInterceptDriver also
        /// call this directly. It returns Success in every case, exceptions included.
        /// </summary>
        [CustomAction]
        public static ActionResult CheckServiceStop(Session session)
        {
            try
            {
                SetLogs(session);

                Logger.Info("Check for service stop.");

                if (!CheckIsServiceExist("Sollenix Service"))
                {
                    Logger.Info("Service with specified name is not exist in system, simply check for running process.");

                    KillServiceProcesses("JalroNor");

                    return ActionResult.Success;
                }

                var service = new ServiceController("Sollenix Service");

                if (service.Status == ServiceControllerStatus.Stopped)
                {
                    KillServiceProcesses("JalroNor");

                    Logger.Info("Service is already stopped.");

                    return ActionResult.Success;
                }

                // When a stop is already pending, no second Stop call is made and the code goes
                // straight to waiting.
                if (service.Status != ServiceControllerStatus.StopPending)
                {
                    Logger.Info("Service status is {0}, try to stop service in conventional manner.", service.Status);

                    service.Stop();
                }

                WaitForServiceStop(service);

                if (service.Status != ServiceControllerStatus.Stopped)
                {
                    Logger.Info("Can't to stop service, try to kill it.");

                    KillServiceProcesses("JalroNor");
                }
                else
                {
                    Logger.Info("Service stopped correctly.");
                }
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on check is service stop");
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Prepares the machine before files are installed. The first log line is written before
        /// SetLogs runs, so it goes to whatever listener Logger already has. The steps share one
        /// try block, so an exception in an early step skips every later one, including the RunOnce
        /// cleanup.
        /// </summary>
        [CustomAction]
        public static ActionResult OnInstallInitialize(Session session)
        {
            Logger.Info("Install initialize begin.");

            try
            {
                SetLogs(session);

                ResetMsiErrorFile();

                // Stores APPLICATION_ID read from the application key; the Failure result is
                // ignored here.
                GetApplicationIdInternal(session);

                IncreaseServicesPipeTimeout();
                
                DecreaseClrRetrievalSignatureCheckRegistry();

                // Migration from older locations: MoveInstallationInfo moves one data file from
                // roaming to common app data, and MoveAppData copies files from the old
                // application folder into Constants.AppPath.
                MoveInstallationInfo();

                MoveAppData();

                CheckProgramDataVariable();
                
                // Clearing the pending RunOnce deletions here stops a reboot after this install
                // from deleting the folders just installed.
                RemoveRunOnceInternal();
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on install initialize");
            }

            Logger.Info("Install initialize successfully finished.");

            return ActionResult.Success;
        }

        /// <summary>
        /// Clears the three RunOnce values that uninstall writes (install folder, data folder,
        /// locked data paths) and the driver file value. The key is opened writable here only for
        /// DeleteTdiDriverFile; the other deletions go through RemoveRunOnce and RegistryUtils with
        /// the key path.
        /// </summary>
        private static void RemoveRunOnceInternal()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryConstants.CURRENT_VERSION_RUN_ONCE_KEY, true);
            
            RemoveRunOnce(REGISTRY_VALUE_NAME_DELETING_APP_SOLLENIX_DIR, REGISTRY_VALUE_NAME_DELETING_SOLLENIX_DIR);

            RegistryUtils.DeleteValueIfNeeded(RegistryConstants.CURRENT_VERSION_RUN_ONCE_KEY, REGISTRY_VALUE_NAME_DELETING_APP_SOLLENIX_DATA);

            DeleteTdiDriverFile(key);
        }

        /// <summary>
        /// UI processes are killed and the service stopped before the registry, autostart and
        /// shortcut work. StartService runs last so the service starts with the new files and
        /// settings in place. An exception in any step skips the rest, including the service start.
        /// </summary>
        [CustomAction]
        public static ActionResult OnInstallFinalize(Session session)
        {
            SetLogs(session);

            Logger.Info("Install finalize begin.");

            try
            {
                DecreaseClrRetrievalSignatureCheckRegistry();

                KillUiProcesses(UI_PROCESSES_NAMES_TO_KILL);

                // Called as a plain method; its own SetLogs call finds the listener already set
                // and returns.
                CheckServiceStop(session);

                RegisterUserUrlSchemeIfNeededInternal(session);

                AddToAutostartInternal(session);

                AddToAppPath(session);

                // Fix shortcuts
                RefreshShortcutsInternal(session);

                CleanupOldTempFiles(session);

                StartService(session);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on finalize initialize");
            }

            Logger.Info("Install finalize successfully finished.");

            return ActionResult.Success;
        }

        /// <summary>
        /// Registers the install folder's Sollenix.exe for autostart, with NORUN forwarded
        /// unchanged. Example: INSTALLLOCATION C:\P\ gives C:\P\Sollenix.exe.
        /// </summary>
        private static void AddToAutostartInternal(Session session)
        {
            string autostartArgs = Path.Combine(session["INSTALLLOCATION"], "Sollenix.exe");

            AddToAutostart(
                session[NO_RUN],
                "Sollenix",
                autostartArgs,
                "Sollenix.exe"
            );
        }

        /// <summary>
        /// Registers every scheme in REGISTERED_URI_SCHEMES against the resolved launcher path.
        /// </summary>
        private static void RegisterUserUrlSchemeIfNeededInternal(Session session)
        {
            RegisterUserUrlSchemeIfNeeded(GetPathToFileInternal(session, PathToLauncher), REGISTERED_URI_SCHEMES);
        }

        /// <summary>
        /// Gets path from the InstallFolder property if path starts with '%INSTALLLOCATION%'
        /// </summary>
        /// <param name="session"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static string GetPathToFileInternal(Session session, string path)
        {
            string nameOfProperty;
            var pathWithPropertyValue = GetPropertyValueByPath(path, out nameOfProperty);

            // Replaces the "%NAME%" token with the value of the session property NAME. For
            // example, "%INSTALLLOCATION%Sollenix.Tools.exe" with INSTALLLOCATION "C:\P\" gives
            // "C:\P\Sollenix.Tools.exe". The property value must end with a separator.
            return path.Replace(pathWithPropertyValue, session[nameOfProperty]);
        }

        /// <summary>
        /// Refreshes the shortcut named by APPLICATIONSHORTCUTNAME plus ".lnk", then the icon cache
        /// in the active user session for Constants.AppPath.
        /// </summary>
        private static void RefreshShortcutsInternal(Session session)
        {
            // Fix shortcuts
            RefreshShortcuts(session[APPLICATION_SHORTCUT_NAME] + ".lnk");

            RefreshIconCacheInActiveUserSession(Constants.AppPath);
        }

        /// <summary>
        /// Lets the installer start the service on its own. Unlike the other actions it returns
        /// StartService's result, so a failed start returns Failure.
        /// </summary>
        [CustomAction]
        public static ActionResult OnStartServiceRequested(Session session)
        {
            SetLogs(session);

            return StartService(session);
        }

        /// <summary>
        /// Runs before a major upgrade replaces files. It stops the service and uninstalls the
        /// driver, removes the root certificate, then decides on a reboot warning from
        /// SCHEDULE_RESTART, which PermanentActions must have set earlier in the same session.
        /// </summary>
        [CustomAction]
        public static ActionResult OnMajorUpgradeInitialize(Session session)
        {
            SetLogs(session);

            Logger.Info("Major upgrade initialize begin. {0}",Constants.MsiProductCode);

            // remove redirect service driver
            try
            {
                UninstallInterceptDriver(session);

                RemoveSollenixCertificate(session);

                CheckForShowRebootWarning(session[SCHEDULE_RESTART]);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on major upgrade initialize");
            }

            Logger.Info("Major upgrade initialize successfully finished.");

            return ActionResult.Success;
        }

        /// <summary>
        /// Runs on first install and major upgrade: writes the desktop shortcut to the launcher,
        /// copies the Sciter libraries for this OS bitness into the install folder, and unpacks the
        /// UI archive. Shortcut errors are caught inside CreateSollenixDesktopShortcut, so they do
        /// not stop the library copy.
        /// </summary>
        [CustomAction]
        public static ActionResult OnFirstInstallOrMajorUpgradeFinalize(Session session)
        {
            try
            {
                SetLogs(session);

                Logger.Info("Execute custom action on first install or major upgrade.");

                CreateSollenixDesktopShortcut(session);

                CopySciterLibsToExecutableFolder(session);

                ExtractSciterUiArchive(session);

                Logger.Info("Successfully executed.");
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on major upgrade/first install finalize");
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// The shortcut SolleNix.lnk points at the launcher in the install folder. Errors are
        /// logged and swallowed here so callers continue.
        /// </summary>
        private static void CreateSollenixDesktopShortcut(Session session)
        {
            try
            {
                Logger.Info("Create Sollenix desktop shortcut to {0}", Constants.LauncherExecutableName);

                CreateProgramDesktopShortcut(session["INSTALLLOCATION"], "SolleNix.lnk", Constants.LauncherExecutableName);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on create shortcut");
            }
        }

        /// <summary>
        /// Runs after a major upgrade: removes obsolete folders, shortcuts and legacy files, then
        /// the nss folder. The nss cleanup is skipped if UpgradeCleanup throws.
        /// </summary>
        [CustomAction]
        public static ActionResult OnMajorUpgradeFinalize(Session session)
        {
            SetLogs(session);

            Logger.Info("Major upgrade finalize begin. {0}", Constants.MsiProductCode);

            try
            {
                // Remove temp and old files
                UpgradeCleanup(session);

                // Remove nss directory
                CleanupNssDirectory(session);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on major upgrade finalize");
            }

            Logger.Info("Major upgrade finalize successfully finished.");

            return ActionResult.Success;
        }

        /// <summary>
        /// Only logs; a minor upgrade does no work at initialize.
        /// </summary>
        [CustomAction]
        public static ActionResult OnMinorUpgradeInitialize(Session session)
        {
            SetLogs(session);

            Logger.Info("Minor upgrade initialize begin.");

            Logger.Info("Minor upgrade initialize successfully finished.");
            
            return ActionResult.Success;
        }

        /// <summary>
        /// If a common desktop shortcut exists, it is recreated so it points at the launcher; a
        /// missing one is not created here. The old SolleNix.lnk is also deleted from the start
        /// menu folder.
        /// </summary>
        [CustomAction]
        public static ActionResult OnUpgradeOrReinstall(Session session)
        {
            SetLogs(session);

            Logger.Info("Upgrade or reinstall action begins.");

            try
            {
                string desktopShortcutFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), "SolleNix.lnk");

                if (File.Exists(desktopShortcutFilePath))
                {
                    Logger.Info("Updating desktop shortcut to point to Launcher.exe");

                    // Goes through the same helper as a fresh install, so the rewritten shortcut
                    // has the same name and target.
                    CreateSollenixDesktopShortcut(session);
                }

                // Remove SolleNix start menu SolleNix.lnk
                string startMenuDirectoryPath = Path.Combine(Constants.CommonStartMenuProgramsPath, "SolleNix");

                if (Directory.Exists(startMenuDirectoryPath))
                {
                    // Only the old "SolleNix.lnk" is removed from the start menu folder. Other
                    // shortcuts there are kept.
                    foreach (string shortcutFilePath in Directory.GetFiles(startMenuDirectoryPath, LNK_SEARCH_PATTERN))
                    {
                        if (Path.GetFileName(shortcutFilePath).EqualsIgnoreCase("SolleNix.lnk"))
                        {
                            Logger.Info("Updating Start Menu shortcut to point to Launcher.exe");
                            File.Delete(shortcutFilePath);
                        }
                    }
                }
                
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on upgrade or reinstall action");
            }

            Logger.Info("Upgrade or reinstall action successfully finished.");

            return ActionResult.Success;
        }

        /// <summary>
        /// Minor-upgrade counterpart of OnMajorUpgradeFinalize that also refreshes the Sciter
        /// libraries and the UI archive. Its log lines use the same wording as install initialize.
        /// </summary>
        [CustomAction]
        public static ActionResult OnMinorUpgradeFinalize(Session session)
        {
            SetLogs(session);

            Logger.Info("Install initialize begin.");

            try
            {
                // Remove temporary files
                UpgradeCleanup(session);

                // Remove nss directory
                CleanupNssDirectory(session);
  
                CopySciterLibsToExecutableFolder(session);

                ExtractSciterUiArchive(session);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on install initialize");
            }

            Logger.Info("Install initialize successfully finished.");

            return ActionResult.Success;
        }

        /// <summary>
        /// Runs before files are removed, while the tools and host executables still exist. It
        /// stops the service and removes the driver, removes the certificate, then unregisters the
        /// browser extension host. Each tool call only logs when its executable is missing.
        /// </summary>
        [CustomAction]
        public static ActionResult OnUninstallInitialize(Session session)
        {
            SetLogs(session);
            
            Logger.Info("Uninstall initialize begin.");
            
            try
            {
                ResetMsiErrorFile();

                UninstallInterceptDriver(session);

                RemoveSollenixCertificate(session);

                UnregisterBrowserExtensionHost(session);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on uninstall initialize");
            }
            
            Logger.Info("Uninstall initialize successfully finished.");

            return ActionResult.Success;
        }


        /// <summary>
        /// Order matters here. ShowUninstallDialog may set REMOVE_SETTINGS and REMOVE_BACKUPS,
        /// which RemoveUserDataIfNeeded reads afterwards. RemovingCallback passes the application
        /// key to CurrentApplicationId, and RemoveApplicationRegistryKey deletes that key only at
        /// the end. The install folder is removed only when IsFarewell holds. An exception in any
        /// step skips every later one.
        /// </summary>
        [CustomAction]
        public static ActionResult OnUninstallFinalize(Session session)
        {
            SetLogs(session);
            
            Logger.Info("Uninstall finalize begin.");

            try
            {
                // Autostart and StartupApproved entries are removed under the name Sollenix.
                RemoveFromAutostart(false, "Sollenix");

                RemoveFromStartupApproved("Sollenix");

                RemoveRegisteredUriSchemes(session);

                RemoveBlockingWindowsTrackingData();

                CleanupHelperFiles();

                CleanupOldTempFiles(session);

                RemovingCallback(session);

                ShowUninstallDialog(session);

                if (IsFarewell(session))
                {
                    // JalroNor is passed to RemoveInstallFolder along with the path.
                    RemoveInstallFolder(session["INSTALLLOCATION"], "JalroNor");
                }

                RemoveUserDataIfNeeded(session);

                RemoveApplicationRegistryKey();

            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on uninstall finalize.");
            }

            Logger.Info("Uninstall finalize successfully finished.");

            return ActionResult.Success;
        }

        /// <summary>
        /// Removes leftover SFXCA extraction folders after a rollback, skipping the folder of the
        /// running assembly.
        /// </summary>
        [CustomAction]
        public static ActionResult OnRollbackCleanup(Session session)
        {
            SetLogs(session);

            Logger.Info("Rollback cleanup begin.");

            try
            {
                RemoveOrphanedSfxcaExtractions(session);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on rollback cleanup");
            }

            Logger.Info("Rollback cleanup successfully finished.");

            return ActionResult.Success;
        }

        /// <summary>
        /// Any value other than the exact string "NO", including an unset property, counts as a
        /// farewell uninstall. It gates both the callback and the install folder removal.
        /// </summary>
        private static bool IsFarewell(Session session)
        {
            bool result = session["SHOW_UNINSTALL_PAGE"] != "NO";
            
            Logger.Info("{0} -> {1}", "IsFarewell", result);
            
            return result;
        }

        /// <summary>
        /// APPLICATION_ID is written whatever GetApplicationId returns. The result only changes the
        /// return value, which OnInstallInitialize ignores.
        /// </summary>
        private static ActionResult GetApplicationIdInternal(Session session)
        {
            string appId;

            bool result = GetApplicationId(Constants.SOLLENIX_REG_KEY, out appId);

            session["APPLICATION_ID"] = appId;

            if (!result)
            {
                return ActionResult.Failure;
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// DeleteSubKey with throwOnMissingSubKey false ignores a missing key but throws
        /// InvalidOperationException when the key still has subkeys. That case is logged here and
        /// Success is still returned.
        /// </summary>
        private static ActionResult RemoveApplicationRegistryKey()
        {
            Logger.Info("Remove application registry key.");

            try
            {
                // For non-existent subkeys, simply returns without throwing any exception
                Registry.LocalMachine.DeleteSubKey(Constants.SOLLENIX_REG_KEY,false);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error while removing application registry key");
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Deletes a scheme's HKCR tree only when its open command contains this install's launcher
        /// path. A scheme whose command points elsewhere, or that has no command value, is left in
        /// place. An exception ends the loop and is logged.
        /// </summary>
        private static void RemoveRegisteredUriSchemes(Session session)
        {
            Logger.Info("Remove registered URI schemes from registry.");

            try
            {
                string pathToLauncher = GetPathToFileInternal(session, PathToLauncher);

                foreach (KeyValuePair<string, string> uriScheme in REGISTERED_URI_SCHEMES)
                {
                    string regeditKey = string.Format(REGISTRY_KEY_HKCR_TEMPLATE, uriScheme.Key);

                    string pathFromReg = RegistryUtils.GetValue<string>(string.Format(REGISTRY_KEY_HKCR_SCHEME_COMMAND_TEMPLATE, regeditKey), null);

                    if (!string.IsNullOrEmpty(pathFromReg) && pathFromReg.Contains(pathToLauncher))
                    {
                        // With false, DeleteSubKeyTree does not throw if the key has already
                        // disappeared.
                        Registry.ClassesRoot.DeleteSubKeyTree(uriScheme.Key, false);
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error while removing registered URI schemes");
            }

            Logger.Info("Removing registered URI schemes from registry has been completed successfully.");
        }

        /// <summary>
        /// Restores each tracking value only while it still holds the blocking data. A null backup
        /// means the value is deleted; otherwise the backup is written back. The first value that
        /// differs from its blocking data ends the whole loop, so the entries after it are left as
        /// they are.
        /// </summary>
        private static void RemoveBlockingWindowsTrackingData()
        {
            Logger.Info("Remove blocking windows tracking data from registry.");

            try
            {
                foreach (var windowsTrackingRegistryData in WINDOWS_TRACKING_REGISTRY_DATAS)
                {
                    object protectionValue = windowsTrackingRegistryData.GetValueData(true);
                    object backupValue = windowsTrackingRegistryData.GetValueData(false);

                    if (!RegistryUtils.GetValue<object>(windowsTrackingRegistryData.Key, windowsTrackingRegistryData.ValueName, protectionValue)
                        .Equals(protectionValue))
                    {
                        return;
                    }

                    if (backupValue == null)
                    {
                        // The RegistryUtils delete helper takes a path relative to HKLM, as in
                        // RemoveRunOnceInternal. The "HKEY_LOCAL_MACHINE\" prefix (19 characters)
                        // is therefore cut off: if Key holds PUSH_SVC as given, this leaves
                        // SYSTEM\CurrentControlSet\Services\dmwappushservice.
                        RegistryUtils.DeleteValueIfNeeded(windowsTrackingRegistryData.Key.Remove(0, "HKEY_LOCAL_MACHINE".Length + 1), windowsTrackingRegistryData.ValueName);
                    }
                    else
                    {
                        RegistryUtils.SetValue(windowsTrackingRegistryData.Key, windowsTrackingRegistryData.ValueName, backupValue);
                    }
                }

            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error while removing registered blocking windows tracking data");
            }

            Logger.Info("Removing blocking windows tracking data from registry has been completed successfully.");
        }

        /// <summary>
        /// Runs the host executable with /unregister. A missing host returns Failure, which
        /// OnUninstallInitialize ignores; exceptions are logged and the method still returns
        /// Success.
        /// </summary>
        private static ActionResult UnregisterBrowserExtensionHost(Session session)
        {
            Logger.Info("Unregister browser extension host.");

            try
            {
                Logger.Info("Start unregistering browser extension host");

                string pathToHost = GetPathToFileInternal(session, PATH_TO_HOST);

                Logger.Info("Path for host={0}", pathToHost);

                if (!File.Exists(pathToHost))
                {
                    Logger.Info("Can't find Sollenix.BrowserExtension.exe at specified location");
                    return ActionResult.Failure;
                }

                WindowsTools.ExecuteCommand(pathToHost, ARG_UNREGISTER_HOST);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error while unregistering browser extension host");
            }

            Logger.Info("Unregistering browser extension host has been completed successfully.");

            return ActionResult.Success;
        }

        /// <summary>
        /// The install folder removal is scheduled under RunOnce first, whatever the options, so
        /// anything the uninstall leaves there goes at the next startup. REMOVE_SETTINGS and
        /// REMOVE_BACKUPS, each true only when exactly "YES", then choose the cleanup mode, and the
        /// matching action from CLEANUP_MODE_ACTIONS runs.
        /// </summary>
        private static void RemoveUserDataIfNeeded(Session session)
        {
            AddCommandInRegistryToDeleteDirectory(session["INSTALLLOCATION"], REGISTRY_VALUE_NAME_DELETING_SOLLENIX_DIR);

            bool removeSetting = IsOptionYes(session["REMOVE_SETTINGS"]);
            bool removeBackups = IsOptionYes(session[REMOVE_BACKUPS]);

            var mode = GetUninstallCleanupMode(removeSetting, removeBackups);

            if (mode == UninstallCleanupMode.RemoveNothing)
            {
                Logger.Info("{0} and {1} are not {2}, nothing will be deleted.", "REMOVE_SETTINGS", REMOVE_BACKUPS, "YES");

                return;
            }

            Logger.Info("The resolved uninstall cleanup mode is {0}.", mode);

            // mode cannot be RemoveNothing here, so the lookup always finds an entry.
            CLEANUP_MODE_ACTIONS[mode].Invoke();
        }

        /// <summary>
        /// Settings take priority: both true gives RemoveEverything, settings alone gives
        /// RemoveEverythingExceptBackups, backups alone gives RemoveBackupsOnly, and neither gives
        /// RemoveNothing.
        /// </summary>
        private static UninstallCleanupMode GetUninstallCleanupMode(bool removeSettings, bool removeBackups)
        {
            if (removeSettings && removeBackups)
            {
                return UninstallCleanupMode.RemoveEverything;
            }

            if (removeSettings)
            {
                return UninstallCleanupMode.RemoveEverythingExceptBackups;
            }

            if (removeBackups)
            {
                return UninstallCleanupMode.RemoveBackupsOnly;
            }

            return UninstallCleanupMode.RemoveNothing;
        }

        /// <summary>
        /// Tries to delete Constants.AppPath\Backups within five seconds. If the folder still
        /// exists afterwards, because it is locked or the delete is still running in the
        /// background, it is scheduled for deletion at the next startup.
        /// </summary>
        private static void RemoveBackupsOnly()
        {
            Logger.Info("Removing only the backups directory in {0}.", Constants.AppPath);

            string backupsDirectoryPath = GetBackupsDirectoryPath();

            DeletePathQuietlyWithTimeout(backupsDirectoryPath);

            if (!PathUtils.IsPathExists(backupsDirectoryPath))
            {
                return;
            }

            AddCommandInRegistryToDeletePaths(new List<string>
            {
                backupsDirectoryPath
            });
        }

        /// <summary>
        /// Clears the local app data folders, then every entry of Constants.AppPath except Backups.
        /// Entries still present after the timed deletion go to AddCommandInRegistryToDeletePaths.
        /// The AppPath folder itself is kept.
        /// </summary>
        private static void RemoveEverythingExceptBackups()
        {
            // Always delete local application data.
            RemoveLocalApplicationDataDirectories();

            Logger.Info("Removing everything in {0} except the backups directory.", Constants.AppPath);

            // Retry locked paths after reboot.
            AddCommandInRegistryToDeletePaths(DeleteDirectoryContentsExceptWithTimeout(Constants.AppPath, BACKUPS_DIRECTORY_NAME));
        }
        
        /// <summary>
        /// Deletes the whole Constants.AppPath with a five-second limit.
        /// AddCommandInRegistryToDeleteDirectory writes a RunOnce entry only if the folder still
        /// exists afterwards.
        /// </summary>
        private static void RemoveEverything()
        {
            // Always delete local application data.
            RemoveLocalApplicationDataDirectories();

            Logger.Info("Removing the whole program data directory {0}.", Constants.AppPath);

            DeletePathQuietlyWithTimeout(Constants.AppPath);
            AddCommandInRegistryToDeleteDirectory(Constants.AppPath, REGISTRY_VALUE_NAME_DELETING_APP_SOLLENIX_DIR);
        }

        private static void RemoveLocalApplicationDataDirectories()
        {
            // Both vendor folder names are used with spaces turned into underscores, under
            // LocalApplicationData.
            RemoveDirectory(isLocalFolder: true, foldersNames: new[] { "Sollenix Software Limited".Replace(" ", "_"), "Cydato LLC".Replace(" ", "_") });
        }

        /// <summary>
        /// Runs FileUtils.DeleteQuietly on a thread-pool thread through the delegate's BeginInvoke
        /// and waits up to 5000 ms. If the delete finishes, EndInvoke rethrows any exception from
        /// it, and that is logged. On timeout the delete keeps running in the background and this
        /// method returns without waiting.
        /// </summary>
        private static void DeletePathQuietlyWithTimeout(string path)
        {
            try
            {
                Action<string> deletingMethod = FileUtils.DeleteQuietly;

                IAsyncResult result = deletingMethod.BeginInvoke(path, null, null);

                if (result.AsyncWaitHandle.WaitOne(5000))
                {
                    deletingMethod.EndInvoke(result);

                    return;
                }

                Logger.Info("Unable to remove {0} in {1} milliseconds, the deletion continues in the background.", path, 5000);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on removing {0}", path);
            }
        }

        /// <summary>
        /// Same timed pattern as DeletePathQuietlyWithTimeout, but it returns the paths still
        /// present. If the deletion has not finished in 5000 ms, the current listing minus the
        /// excepted name is returned instead, so entries the background thread may still remove get
        /// scheduled too. Exceptions are not caught here.
        /// </summary>
        private static List<string> DeleteDirectoryContentsExceptWithTimeout(string directoryPath, string exceptDirectoryName)
        {
            Func<string, string, List<string>> deletingMethod = DeleteDirectoryContentsExcept;
            IAsyncResult result = deletingMethod.BeginInvoke(directoryPath, exceptDirectoryName, null, null);
            
            if (result.AsyncWaitHandle.WaitOne(5000))
            {
                return deletingMethod.EndInvoke(result);
            }

            Logger.Info("Deletion of the contents of {0} did not finish in {1} milliseconds, scheduling the remaining entries for deletion on the next system startup.", directoryPath, 5000);

            return GetDirectoryEntriesExcept(directoryPath, exceptDirectoryName);
        }

        /// <summary>
        /// Lists entries of directoryPath whose names differ from exceptDirectoryName, ignoring
        /// case. A missing directory returns an empty list; an enumeration error returns whatever
        /// was collected before it.
        /// </summary>
        private static List<string> GetDirectoryEntriesExcept(string directoryPath, string exceptDirectoryName)
        {
            List<string> remainingEntries = new List<string>();

            if (!Directory.Exists(directoryPath))
            {
                return remainingEntries;
            }

            try
            {
                foreach (string path in Directory.EnumerateFileSystemEntries(directoryPath))
                {
                    if (!Path.GetFileName(path).EqualsIgnoreCase(exceptDirectoryName))
                    {
                        remainingEntries.Add(path);
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on enumerating {0}", directoryPath);
            }

            return remainingEntries;
        }


        /// <summary>
        /// Exact, case-sensitive match, so "yes" or " YES" count as not set.
        /// </summary>
        private static bool IsOptionYes(string optionValue)
        {
            return optionValue == "YES";
        }

        private static string GetBackupsDirectoryPath()
        {
            return Path.Combine(Constants.AppPath, BACKUPS_DIRECTORY_NAME);
        }

        /// <summary>
        /// Deletes each top-level entry except the one named exceptDirectoryName (ignoring case)
        /// and collects the entries still present afterwards. A failure on one entry is logged and
        /// the loop goes on, so one locked file does not stop the others. Example: AppPath holding
        /// Backups, a.db and logs, with a.db locked, returns just AppPath\a.db.
        /// </summary>
        private static List<string> DeleteDirectoryContentsExcept(string directoryPath, string exceptDirectoryName)
        {
            List<string> lockedPaths = new List<string>();

            if (!Directory.Exists(directoryPath))
            {
                Logger.Info("Directory {0} doesn't exist, nothing to delete.", directoryPath);

                return lockedPaths;
            }

            foreach (string path in Directory.EnumerateFileSystemEntries(directoryPath))
            {
                try
                {
                    if (Path.GetFileName(path).EqualsIgnoreCase(exceptDirectoryName))
                    {
                        Logger.Info("Skip deleting {0}.", path);

                        continue;
                    }

                    FileUtils.DeleteQuietly(path);
                }
                catch (Exception exc)
                {
                    Logger.QuietWarn(exc, "Error on deleting {0}", path);
                }

                // Checked even after an exception, so an entry whose deletion threw is still
                // reported if it remains.
                if (PathUtils.IsPathExists(path))
                {
                    Logger.Info("Path {0} is still present after the deletion attempt.", path);

                    lockedPaths.Add(path);
                }
            }

            return lockedPaths;
        }

        /// <summary>
        /// Adds command in registry to remove directory after reboot
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="registryName"></param>
        private static void AddCommandInRegistryToDeleteDirectory(string directory, string registryName)
        {
            Logger.Info("Try to add to the run once registry key a command to remove application Sollenix directory after reboot");

            // A missing directory writes nothing, so no command is left to run against an absent
            // path.
            if (!Directory.Exists(directory))
            {
                Logger.Info("Directory {0} doesn't exist. Run once registry key wasn't added", directory);

                return;
            }
            
            string command = string.Format(REGISTRY_VALUE_DELETING_DIR_TEMPLATE, directory);

            Logger.Info("Add value name: {0} with a value: {1} to the key {2}", registryName, command, RegistryConstants.CURRENT_VERSION_RUN_ONCE_KEY);

            RegistryUtils.SetValueIfNeeded(RegistryConstants.CURRENT_VERSION_RUN_ONCE_KEY, registryName, command);
        }

        /// <summary>
        /// Builds one cmd line that deletes every given path. Example: a folder C:\D\x and a file
        /// C:\D\y.db give cmd /q /c rd /s /q "C:\D\x" &amp; del /f /q /a "C:\D\y.db". Because of
        /// "&amp;", cmd runs each command even if an earlier one fails. A null or empty list writes
        /// nothing.
        /// </summary>
        private static void AddCommandInRegistryToDeletePaths(List<string> pathsToDelete)
        {
            if (pathsToDelete == null || pathsToDelete.Count == 0)
            {
                Logger.Info("No locked paths to schedule for deletion on the next system startup.");

                return;
            }

            List<string> lockedPathCommands = new List<string>();

            foreach (string lockedPath in pathsToDelete)
            {
                // Decided when the command is built: a path that is a folder now gets rd, and
                // anything else, including a path that no longer exists, gets del.
                bool isDirectory = Directory.Exists(lockedPath);

                lockedPathCommands.Add(isDirectory ? string.Format(DELETE_DIRECTORY_COMMAND_TEMPLATE, lockedPath) : string.Format(DELETE_FILE_COMMAND_TEMPLATE, lockedPath));
            }

            string command = string.Format(RUN_COMMANDS_WRAPPER_TEMPLATE, string.Join(" & ", lockedPathCommands));

            Logger.Info("Scheduling deletion of {0} locked path(s) on the next system startup.", pathsToDelete.Count);
            Logger.Info("Add value name: {0} with a value: {1} to the key {2}", REGISTRY_VALUE_NAME_DELETING_APP_SOLLENIX_DATA, command, RegistryConstants.CURRENT_VERSION_RUN_ONCE_KEY);

            // The command is stored under DeleteAppSollenixData.
            RegistryUtils.SetValueIfNeeded(RegistryConstants.CURRENT_VERSION_RUN_ONCE_KEY, REGISTRY_VALUE_NAME_DELETING_APP_SOLLENIX_DATA, command);
        }

        /// <summary>
        /// Picks LocalApplicationData or roaming ApplicationData for the current account and
        /// returns if that path is empty. It then quietly deletes each named subfolder under it.
        /// Names may contain separators, as in RemoveSollenixHelperDirectories.
        /// </summary>
        private static void RemoveDirectory(bool isLocalFolder, params string[] foldersNames)
        {
            string sourceDir = isLocalFolder
                ?
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                :
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            if (string.IsNullOrEmpty(sourceDir))
            {
                return;
            }

            foreach (string folder in foldersNames)
            {
                string directoryPath = Path.Combine(sourceDir, folder);

                Logger.Info("Remove directory {0}.", directoryPath);

                FileUtils.DeleteQuietly(directoryPath);
            }
        }

        /// <summary>
        /// Try to release MSI log file handler
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public static ActionResult ReleaseLog(Session session)
        {
            Logger.Info(@"Release log begin.");

            // Handles are released only when the session has no log path or the log lies inside
            // the install folder. Each handle other msiexec processes hold on the file is then
            // closed.
            if (!CheckIsReleaseLogNeed(session))
            {
                Logger.Info("Release log don't needed.");

                return ActionResult.Success;
            }

            try
            {
                Logger.Info("Need to free log file.");

                var msiLogFilePath = session["MsiLogFileLocation"];

                var lockedHandlers = GetLockHandlersForFile(msiLogFilePath, session);

                foreach (var lockedHandler in lockedHandlers)
                {
                    ReleaseHandler(lockedHandler);
                }
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Error on try release log file handle");
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Closes the handle inside the process with that PID through Win32Processes.CloseHandleEx.
        /// Failure is logged, never thrown.
        /// </summary>
        private static void ReleaseHandler(Win32API.SystemHandleInformation handler)
        {
            try
            {
                Logger.Info(string.Format("Release lock handler PID : {0}, Handle: {1:X}, try close it.", handler.ProcessID, handler.Handle));

                var isSuccess = Win32Processes.CloseHandleEx(handler.ProcessID, new IntPtr(handler.Handle));

                Logger.Info(isSuccess ? "Close success." : "Close failure.");
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, @"Error on release handler: {0}", handler.Handle);
            }
        }

        /// <summary>
        /// Check need free log file or don't
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        private static bool CheckIsReleaseLogNeed(Session session)
        {
            try
            {
                Logger.Info("Check for release log need.");
                
                var msiLogFilePath = session["MsiLogFileLocation"];
                var installDir = session["INSTALLLOCATION"];

                Logger.Info(@"Log file placed in: {0}.", msiLogFilePath);

                var currentProcessName = ProcessUtils.GetCurrentProcessName();
                var currentProcessId = ProcessUtils.GetCurrentProcessId();

                Logger.Info(@"Current process name: {0}, PID: {1}.", currentProcessName, currentProcessId);

                // Example: log C:\P\install.log with INSTALLLOCATION C:\P\ gives true, ignoring
                // case. An empty log path also gives true, and so does any exception above.
                return string.IsNullOrEmpty(msiLogFilePath) || msiLogFilePath.StartsWith(installDir, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, @"Error on check id release log need");
            }
            
            return true;
        }

        /// <summary>
        /// Runs GetMsiexecFileHandlers over the process list that ProcessUtils.WithAllProcesses
        /// provides.
        /// </summary>
        private static IEnumerable<Win32API.SystemHandleInformation> GetLockHandlersForFile(string filePath, Session session)
        {
            Logger.Info(@"Get lock handlers for file.");

            return ProcessUtils.WithAllProcesses(processes => GetMsiexecFileHandlers(processes, filePath, session));
        }

        /// <summary>
        /// Keeps processes named exactly "msiexec" other than the current one, logs each, and asks
        /// Win32Processes.GetLockHandler for their handles on filePath.
        /// </summary>
        private static List<Win32API.SystemHandleInformation> GetMsiexecFileHandlers(Process[] processes, string filePath, Session session)
        {
            int currentProcessId = ProcessUtils.GetCurrentProcessId();
            var deletingProcesses = new StringBuilder();
            var msiexecProcesses = processes.Where(process => process.ProcessName == "msiexec" && process.Id != currentProcessId).ToList();

            foreach (var process in msiexecProcesses)
                deletingProcesses.AppendLine($"Found process with name: {process.ProcessName} and PID: {process.Id}");

            Logger.Info(deletingProcesses.ToString());
            Logger.Info("Trying to get file handlers in found processes.");

            var msiexecLockHandlers = Win32Processes.GetLockHandler(filePath, session, msiexecProcesses);

            Logger.Info("Found {0} handler(s).", msiexecLockHandlers.Count);

            return msiexecLockHandlers;
        }

        /// <summary>
        /// The dialog appears only when REMOVE_SETTINGS is empty, whatever REMOVE_BACKUPS holds. OK
        /// sets both properties to "YES", so RemoveUserDataIfNeeded later selects RemoveEverything;
        /// Cancel leaves them as they were.
        /// </summary>
        private static ActionResult ShowUninstallDialog(Session session)
        {
            try
            {
                string removeSettings = session["REMOVE_SETTINGS"];
                string removeBackups = session[REMOVE_BACKUPS];

                Logger.Info("In ShowUninstallDialog, {0}: {1}, {2}: {3}.", "REMOVE_SETTINGS", removeSettings, REMOVE_BACKUPS, removeBackups);

                if (!string.IsNullOrEmpty(removeSettings))
                {
                    Logger.Info("The remove settings parameter is already specified, no need to show the dialog.");
                    return ActionResult.Success;
                }

                Logger.Info("Remove settings parameter not specified, show dialog.");

                var localizationData = GetLocalizationData(session);

                Application.EnableVisualStyles();

                var form = new UninstallDialog(localizationData);

                if (form.ShowDialog() != DialogResult.OK)
                {
                    Logger.Info("Dialog canceled, exit.");
                    return ActionResult.Success;
                }

                // Set properties for silent uninstallation with remover data
                session["REMOVE_SETTINGS"] = "YES";
                session[REMOVE_BACKUPS] = "YES";

                Logger.Info("The legacy dialog confirmed removing everything including the backups.");
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Unhandled exception while showing the uninstall dialog");
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Each text comes from its UNINSTALLDIALOG* property and falls back to an English default
        /// when the property is empty or whitespace.
        /// </summary>
        private static LocalizationData GetLocalizationData(Session session)
        {
            var localizationData = new LocalizationData();

            string message = session["UNINSTALLDIALOGMESSAGE"];
            if (string.IsNullOrWhiteSpace(message))
            {
                message = "Delete all program settings?";
            }
            localizationData.Message = message;

            string title = session["UNINSTALLDIALOGCAPTION"];
            if (string.IsNullOrWhiteSpace(title))
            {
                title = "Attention";
            }
            localizationData.Title = title;

            string hint = session["UNINSTALLDIALOGHINT"];
            if (string.IsNullOrWhiteSpace(hint))
            {
                hint = "Downloaded filter lists, filtering rules, statistics, etc.";
            }
            localizationData.Hint = hint;

            string ok = session["UNINSTALLDIALOGOK"];
            if (string.IsNullOrWhiteSpace(ok))
            {
                ok = "Yes";
            }
            localizationData.Ok = ok;

            string cancel = session["UNINSTALLDIALOGCANCEL"];
            if (string.IsNullOrWhiteSpace(cancel))
            {
                cancel = "No";
            }
            localizationData.Cancel = cancel;

            return localizationData;
        }

        /// <summary>
        /// Folders are removed before the desktop and app data shortcuts; an exception in the first
        /// step skips the second.
        /// </summary>
        private static void CleanupHelperFiles()
        {
            try
            {
                Logger.Info("Begin cleaning Sollenix helper files.");
                RemoveSollenixHelperDirectories();
                RemoveSollenixHelperFiles();

                Logger.Info("Successfully cleaned.");
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on cleanup sollenix helper files");
            }
        }

        /// <summary>
        /// The installer log is moved into the app folder before old logs are trimmed. Then come
        /// old cached packages, leftover extraction folders and RunOnce values that launch the
        /// vendor's executables. A throw in any step skips the ones after it.
        /// </summary>
        private static void CleanupOldTempFiles(Session session)
        {
            try
            {
                Logger.Info("Begin cleaning Sollenix old temporary files.");

                MoveInstallerLogToAppFolder("Sollenix", LOG_FILE_PREFIX);

                RemoveOldSollenixInstallerLogs("Sollenix");

                RemoveOldMsiPackage(session);

                RemoveOrphanedSfxcaExtractions(session);

                CleanRegistryIfNeeded();

                Logger.Info("Successfully cleaned.");
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on cleanup sollenix old temporary files");
            }
        }

        /// <summary>
        /// Removes RunOnce values that launch an existing executable whose version info CompanyName
        /// equals the string in code. Values of any other kind are kept.
        /// </summary>
        private static void CleanRegistryIfNeeded()
        {
            try
            {
                Logger.Info("Clean registry if needed");

                var key = Registry.LocalMachine.OpenSubKey(RegistryConstants.CURRENT_VERSION_RUN_ONCE_KEY, true);

                if (key == null)
                {
                    Logger.Info("No RunOnce key in registry");
                    return;
                }

                try
                {
                    // GetValueNames returns an array, so deleting values inside the loop does not
                    // disturb the enumeration.
                    foreach (var keyName in key.GetValueNames())
                    {
                        var keyValue = key.GetValue(keyName) as string;

                        if (!string.IsNullOrEmpty(keyValue))
                        {
                            var path = keyValue.Split(new[] { "\" " }, StringSplitOptions.RemoveEmptyEntries)[0].Replace("\"", "");

                            if (File.Exists(path))
                            {
                                var fileVersionInfo = FileVersionInfo.GetVersionInfo(path);

                                if (fileVersionInfo.CompanyName == "Sollenix Software Limited")
                                {
                                    Logger.Info("Key {0} found, remove it", keyName);

                                    key.DeleteValue(keyName);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    key.Close();
                }
            }
            catch (Exception e)
            {
                Logger.QuietWarn(e, "Cannot clean the registry");
            }
        }

        /// <summary>
        /// Enumerates the Windows Installer cache directory and deletes leftover
        /// WiX SFXCA custom-action extraction folders that no longer host
        /// any running SolleNix custom-action DLL.
        /// </summary>
        private static void RemoveOrphanedSfxcaExtractions(Session session)
        {
            try
            {
                Logger.Info("Start removing orphaned SFXCA custom-action extraction directories from {0}", Constants.WindowsInstallerCachePath);

                // The folder this assembly was loaded from. When the action runs from an SFXCA
                // extraction, this is that folder, and deleting it would remove files the current
                // run is using.
                string currentCaHostDir = Path.GetDirectoryName(typeof(CustomActions).Assembly.Location);

                string[] directories;

                try
                {
                    directories = Directory.GetDirectories(Constants.WindowsInstallerCachePath);
                }
                catch (UnauthorizedAccessException exc)
                {
                    Logger.QuietWarn(exc, "Cannot enumerate SFXCA extraction directories in {0} because of Unauthorized Access", Constants.WindowsInstallerCachePath);

                    return;
                }
                catch (DirectoryNotFoundException exc)
                {
                    Logger.QuietWarn(exc, "Windows Installer cache directory {0} does not exist", Constants.WindowsInstallerCachePath);

                    return;
                }

                int removedCount = 0;

                foreach (string directory in directories)
                {
                    // Only an exact path match is skipped, ignoring case; every other folder that
                    // passes both checks below is deleted.
                    if (string.Equals(directory, currentCaHostDir, StringComparison.OrdinalIgnoreCase))
                    {
                        Logger.Info("Skipping current CA host extraction directory {0}", directory);

                        continue;
                    }

                    if (!IsSfxcaExtractionDirName(Path.GetFileName(directory)))
                    {
                        Logger.Trace("Skipping directory {0} — name is not an SFXCA extraction pattern", directory);

                        continue;
                    }

                    // The extraction directory holds our custom-action assembly, so its
                    // presence confirms it's ours (not a random directory matching the
                    // generic SFXCA naming pattern from other products).
                    if (!IsSollenixSfxcaExtraction(directory))
                    {
                        Logger.Trace("Skipping directory {0} — no SolleNix marker file found", directory);

                        continue;
                    }

                    Logger.Info("Remove orphaned SFXCA extraction directory {0}", directory);

                    FileUtils.DeleteQuietly(directory);

                    // DeleteQuietly does not report failure, so the count depends on whether the
                    // folder is gone afterwards.
                    if (Directory.Exists(directory))
                    {
                        Logger.Warn("Failed to remove orphaned SFXCA extraction directory {0}", directory);
                    }
                    else
                    {
                        removedCount++;
                    }
                }

                Logger.Info("Removed {0} orphaned SFXCA extraction director(ies)", removedCount);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on removing orphaned SFXCA extraction directories");
            }
        }

        /// <summary>
        /// Determines whether a directory name follows the default WiX SFXCA
        /// temp-extraction pattern.
        /// Pattern: MSI{random hex}.tmp-{pid:x8}-{tick_high:x8}-{tick:x8}
        /// Examples: MSIdeadbeef.tmp-12345678-abcd0001-ef0123456789abcdef0123456789abcd
        /// </summary>
        private static bool IsSfxcaExtractionDirName(string directoryName)
        {
            if (string.IsNullOrEmpty(directoryName))
            {
                Logger.Warn("Directory name is null or empty — not an SFXCA extraction pattern");
                return false;
            }

            // Both checks ignore case. Example: "Msi4F2A.tmp-0001" passes, "MSI4F2A.tmp" fails
            // because the dash is absent, and "ABC.tmp-1" fails the prefix.
            bool result = directoryName.StartsWithIgnoreCase(SFXCA_DIR_NAME_PREFIX)
                          && directoryName.ContainsIgnoreCase(SFXCA_DIR_NAME_SEGMENT);

            Logger.Trace("Directory name '{0}' matches SFXCA extraction pattern: {1}", directoryName, result);

            return result;
        }

        /// <summary>
        /// Verifies that the extraction directory belongs to SolleNix by checking
        /// for the custom-action assembly which is always embedded there.
        /// </summary>
        private static bool IsSollenixSfxcaExtraction(string directory)
        {
            // Only the top level is checked; a folder without this file is kept.
            string assemblyPath = Path.Combine(directory, CA_ASSEMBLY_FILE_NAME);

            if (File.Exists(assemblyPath))
            {
                Logger.Trace("SolleNix marker file found: {0}", assemblyPath);
                return true;
            }

            Logger.Trace("No SolleNix marker file found in {0}", directory);

            return false;
        }

        /// <summary>
        /// Deletes cached package folders whose names start with any code in
        /// ProductCodes.SOLLENIX_MSI_LIST but do not end with this session's ProductVersion.
        /// Example: with ProductVersion 2.1.0, a matching folder ending in 2.0.5 is removed and one
        /// ending in 2.1.0 is kept. Only UnauthorizedAccessException is caught here; other
        /// exceptions reach CleanupOldTempFiles, which then skips its later steps.
        /// </summary>
        private static void RemoveOldMsiPackage(Session session)
        {
            Logger.Info("Start removing old msi packages from {0}", Constants.PackageCachePath);

            string[] packageDirectories;
            try
            {
                packageDirectories = Directory.GetDirectories(Constants.PackageCachePath);
            }
            catch (UnauthorizedAccessException)
            {
                Logger.Info("Cannot remove old msi packages from {0} because of Unauthorized Access", Constants.PackageCachePath);

                return;
            }

            foreach (string packageDirectory in packageDirectories)
            {
                string packageDirName = Path.GetFileName(packageDirectory);

                if (!string.IsNullOrEmpty(packageDirName)
                    && ProductCodes.SOLLENIX_MSI_LIST.Exists(productCode => packageDirName.StartsWith(productCode)))
                {
                    // Read again for each matching folder. StartsWith and EndsWith with a single
                    // string argument compare using the current culture.
                    string currentVersion = session["ProductVersion"];

                    if (!packageDirName.EndsWith(currentVersion))
                    {
                        Logger.Info("Remove msi package directory {0}", packageDirectory);
                        FileUtils.DeleteQuietly(packageDirectory);
                    }
                }
            }

            Logger.Info("Removing old msi packages successfully completed");
        }

        /// <summary>
        /// Sends "CLOSE" in UTF-8 over a named pipe to each endpoint, waiting up to one second to
        /// connect. The pipe name is the endpoint plus "_Pipe". An endpoint with no listener times
        /// out and is only logged, so this costs about one second per absent endpoint.
        /// </summary>
        private static ActionResult CloseRunningApps()
        {
            Logger.Info("Prepare to close application or all active agents.");

            List<string> endpoints = new List<string>();

            endpoints.Add("SollenixAgent_83570542-C5F8-47BA-B854-DB660C1500BB");
            endpoints.Add(Constants.MutexAppOld);

            foreach (var endpoint in endpoints)
            {
                try
                {
                    using (var apipe = new NamedPipeClientStream(".", endpoint + "_Pipe", PipeDirection.Out))
                    {
                        apipe.Connect(UNINSTALL_CALLBACK_TIMEOUT_MS);
                        Write(apipe, "CLOSE", Encoding.UTF8);
                    }
                }
                catch (Exception exc)
                {
                    Logger.Info(@"Application close failure with exception {0}", exc);
                }
            }

            Logger.Info("Application closed.");

            return ActionResult.Success;
        }

        /// <summary>
        /// Resolves the tools path and runs it with the single argument. It returns null without
        /// running anything when the file is missing; otherwise it returns whatever
        /// WindowsTools.ExecuteCommand returns.
        /// </summary>
        private static string ExecToolsCommand(Session session, string argument)
        {
            string toolsPath = GetPathToFileInternal(session, PATH_TO_TOOLS);

            Logger.Info("Path for tools={0}", toolsPath);

            if (!File.Exists(toolsPath))
            {
                Logger.Info("Can't find Sollenix.Tools.exe at specified location");
                return null;
            }

            return WindowsTools.ExecuteCommand(toolsPath, argument);
        }

        /// <summary>
        /// Stops the service before the driver is uninstalled. The finally block then schedules the
        /// driver file cleanup through RemoveAfterRebootDriver even when the uninstall threw.
        /// </summary>
        private static ActionResult UninstallInterceptDriver(Session session)
        {
            try
            {
                Logger.Info("Start un-istalling redirect driver");
                CheckServiceStop(session);

                string result = ExecToolsCommand(session, ARG_UNINSTALL_DRV);

                Logger.Info("Uninstall tool result: {0}.", result);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error while uninstalling driver");
            }
            finally
            {
                RemoveAfterRebootDriver(session);
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Runs the tools executable with /drv_cleanup_reboot and logs its output or any error.
        /// </summary>
        private static void RemoveAfterRebootDriver(Session session)
        {
            Logger.Info("Try to add to the run once registry key a command to remove tdi driver file after reboot");

            try
            {
                string toolsResult = ExecToolsCommand(session, ARG_DRV_CLEANUP_REBOOT);

                Logger.Info("Driver cleanup tool result: {0}.", toolsResult);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error while scheduling the driver files cleanup");
            }
        }

        /// <summary>
        /// Same steps as ExecToolsCommand with /removeCert, except that a missing tools file
        /// returns Failure, which both callers ignore.
        /// </summary>
        private static ActionResult RemoveSollenixCertificate(Session session)
        {
            try
            {
                Logger.Info("Start remove Sollenix root certificate");

                string pathToTools = GetPathToFileInternal(session, PATH_TO_TOOLS);

                Logger.Info("Path for tools={0}", pathToTools);

                if (!File.Exists(pathToTools))
                {
                    Logger.Info("Can't find Sollenix.Tools.exe at specified location");
                    return ActionResult.Failure;
                }

                string result = WindowsTools.ExecuteCommand(pathToTools, ARG_REMOVE_CERTIFICATES);
                Logger.Info("Removing certificate result: {0}.", result);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error while removing certificate");
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Stores the session in WindowsTools.msiSession before running net start through cmd; that
        /// static stays set for any later WindowsTools call. Any exception returns Failure, which
        /// OnInstallFinalize ignores and OnStartServiceRequested returns.
        /// </summary>
        private static ActionResult StartService(Session session)
        {
            Logger.Info("Start Sollenix service");
            WindowsTools.msiSession = session;
            try
            {
                string serviceResult = WindowsTools.ExecuteCommandWithinCmd("net start \"Sollenix Service\"");

                Logger.Info("Service start result: {0}", serviceResult);
                Logger.Info("Service was started");

                return ActionResult.Success;
            }
            catch (Exception)
            {
                Logger.Info("Error while starting Sollenix service");

                return ActionResult.Failure;
            }
        }

        /// <summary>
        /// On a farewell uninstall, opens the uninstall page in a browser and then posts the
        /// application id. Each of those helpers swallows its own errors.
        /// </summary>
        private static ActionResult RemovingCallback(Session session)
        {
            Logger.Info("Removing callback");

            if (IsFarewell(session))
            {
                ShowUninstallPage(session);
                ApplicationUninstallCallback();
            }
            else
            {
                Logger.Info("No callback on re-installing");
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Deletes obsolete locations: vendor folders at the system drive root and in roaming app
        /// data, shortcut and help files in the install folder, legacy files, and start menu
        /// entries matching HELPSHORTCUTNAME. Each deletion is quiet, and missing folders are only
        /// logged.
        /// </summary>
        private static ActionResult UpgradeCleanup(Session session)
        {
            Logger.Info(@"Begin upgrade cleanup.");

            string installDir = session["INSTALLLOCATION"];

            // Cleanup old SolleNix AppData directory
            string oldFilesDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sollenix Software Limited");

            // Cleanup old Cydato AppData directory
            string oldCydatoDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cydato LLC");

            // Cleanup Sollenix startup shortcut
            string startMenuDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu), "Programs");

            // Cleanup old SolleNix profile folder
            string systemDrive = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
            // Example: with the System folder at C:\Windows\system32, GetPathRoot gives C:\ and
            // this folder sits directly under C:\.
            string oldProfileFilesDirectory = Path.Combine(systemDrive, "Sollenix Software Limited");

            // Cleanup old Cydato profile folder
            string oldCydatoProfileFilesDirectory = Path.Combine(systemDrive, "Cydato LLC");

            FileUtils.DeleteQuietly(oldProfileFilesDirectory);
            FileUtils.DeleteQuietly(oldCydatoProfileFilesDirectory);

            if (Directory.Exists(installDir))
            {
                Logger.Info(@"Try to cleanup shortcut in installation directory.");

                ClearDirectoryQuietly(installDir, LNK_SEARCH_PATTERN);

                Logger.Info(@"Try to cleanup help files in langs directory.");
                // Only .chm files in the langs subfolder are cleared.
                ClearDirectoryQuietly(Path.Combine(installDir, "langs"), CHM_SEARCH_PATTERN);

                Logger.Info(@"Try to cleanup legacy files.");

                foreach(string legacyFile in LEGACY_FILES)
                {
                    FileUtils.DeleteQuietly(Path.Combine(installDir, legacyFile));
                }
            }
            else
            {
                Logger.Info(@"Directory not exist");
            }


            if (Directory.Exists(oldFilesDirectory))
            {
                Logger.Info(@"Try to cleanup app data directory.");

                FileUtils.DeleteQuietly(oldFilesDirectory);
            }
            else
            {
                Logger.Info(@"Directory not exist");
            }

            // The obsolete Cydato AppData folder is deleted only when it exists.
            if (Directory.Exists(oldCydatoDirectory))
            {
                Logger.Info(@"Try to cleanup obsolete app data directory.");

                FileUtils.DeleteQuietly(oldCydatoDirectory);
            }
            else
            {
                Logger.Info(@"Directory not exist");
            }

            if (Directory.Exists(startMenuDir))
            {
                Logger.Info(@"Try to cleanup Sollenix startup menu directory.");

                var helpFileName = session["HELPSHORTCUTNAME"];

                Logger.Info(@"Help file name is: {0}.", helpFileName);

                if (!string.IsNullOrEmpty(helpFileName))
                {
                    // Example: HELPSHORTCUTNAME "Help" gives the pattern "Help*", so
                    // ClearDirectoryQuietly clears whatever matches it directly in the common
                    // Programs folder.
                    string patternName = helpFileName + @"*";

                    ClearDirectoryQuietly(startMenuDir, patternName);
                }
                else
                {
                    Logger.Info(@"Help file name is empty, clean don't need.");
                }
            }
            else
            {
                Logger.Info(@"Directory not exist");
            }
            
            Logger.Info(@"Uninstall files cleanup.");

            return ActionResult.Success;
        }

        /// <summary>
        /// Opens the default browser on a web page, passing ProductVersion and the current
        /// application id as query parameters.
        /// </summary>
        private static void ShowUninstallPage(Session session)
        {
            try
            {
                Logger.Info("Show uninstall page.");

                WindowsTools.OpenBrowser(
                    $@"https://link.example/forward.html?app=win&v={session["ProductVersion"]}&appid={CurrentApplicationId(Constants.SOLLENIX_REG_KEY)}&action=show_uninstall_page&from=installer");
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on show uninstall page");
            }
        }

        /// <summary>
        /// Posts app_id=&lt;id&gt; as form data with one-second timeouts and logs the response body
        /// without acting on it. Any failure, including a timeout, is logged and swallowed so the
        /// uninstall continues.
        /// </summary>
        private static void ApplicationUninstallCallback()
        {
            try
            {
                Logger.Info("Preparing uninstall callback");

                const string uninstallCallbackAddress = "https://api.example/uninstall.html";

                string postData = "app_id=" + CurrentApplicationId(Constants.SOLLENIX_REG_KEY);

                byte[] postbytes = Encoding.ASCII.GetBytes(postData);

                Logger.Info(@"Postdata is {0}", postData);

                var request = (HttpWebRequest)WebRequest.Create(uninstallCallbackAddress);
                request.Method = "POST";

                request.UseDefaultCredentials = true;

                // The string length matches the byte count because ASCII encodes one byte per
                // character.
                request.ContentLength = postData.Length;
                request.ContentType = @"application/x-www-form-urlencoded";

                request.Timeout = UNINSTALL_CALLBACK_TIMEOUT_MS;
                request.ReadWriteTimeout = UNINSTALL_CALLBACK_TIMEOUT_MS;

                Logger.Info(@"Posting callback to {0}", uninstallCallbackAddress);

                // The request stream must be written and closed before GetResponse sends the
                // request.
                Stream stream = request.GetRequestStream();
                stream.Write(postbytes, 0, postbytes.Length);
                stream.Close();

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    using (Stream stream1 = response.GetResponseStream())
                    {
                        if (stream1 == null)
                        {
                            return;
                        }

                        using (var reader = new StreamReader(stream1))
                        {
                            string result = reader.ReadToEnd();
                            Logger.Info(@"Response is {0}", result);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Cannot send uninstall callback");
            }
        }

        /// <summary>
        /// Registers the exe under HKLM App Paths, which lets the shell resolve "sollenix.exe" by
        /// name. The key's default value is the full path of Sollenix.exe and Path is the install
        /// folder. CreateSubKey opens the key if it already exists, so a rerun overwrites the two
        /// values.
        /// </summary>
        private static void AddToAppPath(Session session)
        {
            try
            {
                string productDir = session["INSTALLLOCATION"];

                Logger.Info(@"Add ""sollenix.exe"" to app paths.");

                var appPathKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths", true);

                if (appPathKey == null)
                {
                    Logger.Info(@"Can't open app paths key.");
                    return;
                }

                try
                {
                    appPathKey.CreateSubKey(@"sollenix.exe");
                    Logger.Info(@"""sollenix.exe"" entry has been created.");

                    var sollenixPathKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\sollenix.exe",true);

                    if (sollenixPathKey == null)
                    {
                        Logger.Info(@"Can't open ""sollenix.exe"" key.");
                        return;
                    }

                    try
                    {
                        string sollenixPath = Path.Combine(productDir, "Sollenix.exe");

                        Logger.Info("Sollenix executable path is {0}", sollenixPath);

                        sollenixPathKey.SetValue(string.Empty, sollenixPath, RegistryValueKind.String);
                        sollenixPathKey.SetValue("Path", productDir, RegistryValueKind.String);

                        Logger.Info(@"""sollenix.exe"" has been successfully added to app paths.");
                    }
                    finally
                    {
                        sollenixPathKey.Close();
                    }
                    
                }
                finally
                {
                    appPathKey.Close();
                }
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error on add to app paths");
            }

        }

        /// <summary>
        /// Deletes the nss subfolder of the install folder; errors are logged.
        /// </summary>
        private static void CleanupNssDirectory(Session session)
        {
            try
            {
                Logger.Info("Begin cleaning nss directory");

                string nssDirPath = Path.Combine(session["INSTALLLOCATION"], NSS_DIRECTORY);

                DirectoryUtils.DeleteQuietly(new List<string>{nssDirPath});

                Logger.Info(@"Nss directory successfully cleaned.");
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, @"Error on cleanup nss directory");
            }
        }

        /// <summary>
        /// Sets the machine-wide ProgramData variable to the common application data path only when
        /// it is missing; an existing value is left as it is, even if it differs.
        /// </summary>
        private static void CheckProgramDataVariable()
        {
            Logger.Info("Check program data environment variable.");

            try
            {
                if (Environment.GetEnvironmentVariable("ProgramData", EnvironmentVariableTarget.Machine) != null)
                {
                    return;
                }

                Environment.SetEnvironmentVariable("ProgramData", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), EnvironmentVariableTarget.Machine);

                var nowpath = Environment.GetEnvironmentVariable("ProgramData", EnvironmentVariableTarget.Machine);

                Logger.Info("%ProgramData% Path successfully created. %ProgramData% is {0}", nowpath);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Can't create %ProgramData% variable");
            }
        }

        /// <summary>
        /// Deletes SolleNix.lnk from the common desktop and from roaming app data, skipping a
        /// location whose folder path is empty.
        /// </summary>
        private static void RemoveSollenixHelperFiles()
        {
            Logger.Info("Begin remove helper files.");

            string desktopDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
            string appProgramData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            List<string> filesToDelete = new List<string>();

            if (!string.IsNullOrEmpty(desktopDir))
            {
                string desktopPath = Path.Combine(desktopDir, "SolleNix.lnk");

                filesToDelete.Add(desktopPath);
            }

            if (!string.IsNullOrEmpty(appProgramData))
            {
                string appDataPath = Path.Combine(appProgramData, "SolleNix.lnk");

                filesToDelete.Add(appDataPath);
            }

            foreach (string file in filesToDelete)
            {
                Logger.Info("Remove file {0}.", file);

                FileUtils.DeleteQuietly(file);
            }

            Logger.Info("Successfully removed.");
        }

        private static void RemoveSollenixHelperDirectories()
        {
            // Removes the VirtualStore copy under local app data, then the two vendor folders
            // under roaming app data.
            Logger.Info(@"Begin remove helper files.");

            // This is relative to LocalApplicationData, which gives
            // ...\VirtualStore\ProgramData\Sollenix.
            string assemblyDir = Path.Combine("VirtualStore", "ProgramData", "Sollenix");

            // Remove VirtualStore\ProgramData\Sollenix directory
            RemoveDirectory(true, assemblyDir);

            // Remove temporary profile directories
            RemoveDirectory(false, new List<string> { "Sollenix Software Limited", "Cydato LLC" }.ToArray());

            Logger.Info("Successfully removed.");
        }

        /// <summary>
        /// Shows the shared UninstallDialog with the MAJORDIALOG* texts. No maps to UserExit, which
        /// tells Windows Installer the user cancelled; OK and every other result map to Success.
        /// </summary>
        private static ActionResult ShowRebootWarning(Session session)
        {
            Logger.Info("Show reboot warning.");

            LocalizationData localizationData = new LocalizationData();

            localizationData.Message = session[MAJORDIALOGMESSAGE];
            localizationData.Title = session[MAJORDIALOGCAPTION];
            localizationData.Hint = session[MAJORDIALOGHINT];
            localizationData.Ok = session[MAJORDIALOGOK];
            localizationData.Cancel = session[MAJORDIALOGCANCEL];

            Application.EnableVisualStyles();

            var form = new UninstallDialog(localizationData);

            switch (form.ShowDialog())
            {
                case DialogResult.OK:
                    return ActionResult.Success;
                case DialogResult.No:
                    return ActionResult.UserExit;
                default:
                    return ActionResult.Success;
            }
        }

        /// <summary>
        /// Writes the encoded bytes in one call with no length prefix or terminator, so the reader
        /// gets just the text.
        /// </summary>
        private static void Write(Stream output, string text, Encoding encoding)
        {
            byte[] bytes = encoding.GetBytes(text);
            output.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Does nothing unless the old application folder exists. It then deletes every file in
        /// Constants.LogDirectoryLocation, creates Constants.AppPath if needed, and copies files
        /// from the old folder that are not txt or log and not already in the new one. Files are
        /// copied, not moved, and subfolders are not touched.
        /// </summary>
        private static void MoveAppData()
        {
            Logger.Info("Try find old app directory in {0}", Constants.OldApplicationFilesLocation);

            if (!Directory.Exists(Constants.OldApplicationFilesLocation))
            {
                Logger.Info("Old directory doesn't exist.");

                return;
            }

            if (Directory.Exists(Constants.LogDirectoryLocation))
            {
                Logger.Info("Old log directory exist, try to remove it.");

                foreach (var file in Directory.GetFiles(Constants.LogDirectoryLocation))
                {
                    try
                    {
                        // Just remove old terrible logs
                        File.Delete(file);
                    }
                    catch (Exception exc)
                    {
                        Logger.QuietWarn(exc, "Move app data failed");
                    }
                }
            }

            if (!Directory.Exists(Constants.AppPath))
            {
                Logger.Info("New app directory doesn't exist, create it.");

                // Create app folder
                Directory.CreateDirectory(Constants.AppPath);
            }

            // Emergency files move
            foreach (string oldFile in Directory.GetFiles(Constants.OldApplicationFilesLocation))
            {
                try
                {
                    Logger.Info("Check is we need to copy file in new location. Full file name: {0}", oldFile);

                    // Example: C:\Old\rules.dat gives "dat". C:\Old\a.LOG gives "LOG", which is
                    // not excluded because the list is lower case. A name with no dot yields the
                    // whole path, which never matches the list.
                    int lastDotIndex = oldFile.LastIndexOf('.');
                    string extension = oldFile.Substring(lastDotIndex + 1, oldFile.Length - lastDotIndex - 1);

                    // If it log file or backup we don't copy it
                    if (EXCLUDING_EXTENSION.Contains(extension))
                    {
                        Logger.Info("Don't need to copy this file.");

                        continue;
                    }

                    Logger.Info("Copying to new place, try to get short file name.");

                    // Example: C:\Old\rules.dat gives rules.dat.
                    int lastSlash = oldFile.LastIndexOf('\\');
                    string shortFileName = oldFile.Remove(0, lastSlash + 1);

                    string newFileName = Path.Combine(Constants.AppPath, shortFileName);

                    Logger.Info("File short name is: {0}", shortFileName);
                    Logger.Info("Destination path is; {0}", newFileName);

                    if (File.Exists(newFileName))
                    {
                        Logger.Info("File already exist, not need copy.");

                        continue;
                    }

                    // Overwrite is true, but the existence check above means an existing target is
                    // never replaced.
                    File.Copy(oldFile, Path.Combine(Constants.AppPath, shortFileName), true);
                }
                catch (Exception exc)
                {
                    Logger.QuietWarn(exc, "Can't copying file {0} into new place with exception", oldFile);
                }
            }
        }

        [Obsolete("We delete it on the application start")]
        private static void DeleteTdiDriverFile(RegistryKey key)
        {
            key.DeleteValue(REGISTRY_VALUE_NAME_DELETING_TDI_DRIVER_FILE, false);
        }

        /// <summary>
        /// The test is OS bitness, so the x64 folder is used on 64-bit Windows even when this
        /// process is 32-bit. Example: on 64-bit Windows, installDir\x64\sciter.dll is copied to
        /// installDir\sciter.dll. The target is deleted first, so a stale copy does not remain if
        /// the quiet copy fails.
        /// </summary>
        private static void CopySciterLibsToExecutableFolder(Session session)
        {
            Logger.InfoBeforeCall();

            string arch = Environment.Is64BitOperatingSystem
                     ? X64_SPECIAL_FOLDER
                     : X86_SPECIAL_FOLDER;

            var installDir = session["INSTALLLOCATION"];

            foreach (var library in SCITER_LIBS)
            {
                var sourceFile = Path.Combine(installDir, arch, library);
                var destinationFile = Path.Combine(installDir, library);

                Logger.Info(
                    @"Start copying sciter lib: {0} to the install path : {1}",
                    sourceFile,
                    destinationFile);

                FileUtils.DeleteQuietly(destinationFile);
                FileUtils.CopyQuietly(sourceFile, destinationFile);
            }

            Logger.InfoAfterCall();
        }

        /// <summary>
        /// Extracts the Sciter UI archive (sciter_output.bin) in the installation directory
        /// to the SciterOutput\UI folder next to the executable.
        /// </summary>
        private static void ExtractSciterUiArchive(Session session)
        {
            // A missing archive is skipped. The old UI folder is deleted before unzipping, so
            // files absent from the new archive do not survive from the previous one.
            try
            {
                var installDir = session["INSTALLLOCATION"];
                var archivePath = Path.Combine(installDir, SCITER_OUTPUT_FILE_NAME);

                if (!File.Exists(archivePath))
                {
                    Logger.Info("Sciter UI archive {0} not found in '{1}', skipping extraction", SCITER_OUTPUT_FILE_NAME, installDir);

                    return;
                }

                var targetDir = Path.Combine(installDir, SCITER_UI_FOLDER);

                Logger.Info("Extracting {0} (size: {1} bytes) to {2}", SCITER_OUTPUT_FILE_NAME, new FileInfo(archivePath).Length, targetDir);

                if (Directory.Exists(targetDir))
                {
                    Logger.Info("Removing existing {0} directory", SCITER_UI_FOLDER);
                    FileUtils.DeleteQuietly(targetDir);
                }

                ZipUtils.UnZip(archivePath, targetDir);
                Logger.Info("Sciter UI archive extracted successfully");
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Error extracting Sciter UI archive");
            }
        }

        /// <summary>
        /// Moves fontcacheev1.dat from roaming app data to common app data, only when the source
        /// exists and the target does not. Any error is logged and ignored.
        /// </summary>
        private static void MoveInstallationInfo()
        {
            Logger.Info("Try to move installation info files.");
            try
            {
                // index file
                var oldFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"fontcacheev1.dat");
                var newFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "fontcacheev1.dat");

                if (File.Exists(oldFile) && !File.Exists(newFile))
                {
                    File.Move(oldFile, newFile);
                }
            }
            catch
            {
                Logger.Info(@"Error on move installation info.");
            }
        }
        #endregion Private methods
    }
}
