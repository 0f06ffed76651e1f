using System;
using System.IO;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.Utils;

namespace Sollenix.CustomActions
{
    /// <summary>
    /// Shared names, paths and wait times for the installer actions. Some members read the OS
    /// architecture or the file system on every access.
    /// </summary>
    public static class Constants
    {
        public const string UNINSTALL_URL = @"https://api.sollenix.example/uninstall.html";
        private const string DIRECTORY_NAME = "Sollenix";

        /// <summary>
        /// {0} takes the version and {1} the app id, so string.Format needs two arguments. With
        /// fewer it throws FormatException.
        /// </summary>
        public const string UNINSTALL_PAGE_TEMPLATE = "https://link.forward.example/forward.html?app=win&v={0}&appid={1}&action=show_uninstall_page&from=installer";

        /// <summary>
        /// Each value equals its own name. These are lookup keys for dialog text, not the text
        /// shown to the user.
        /// </summary>
        public const string UNINSTALLDIALOGCAPTION = @"UNINSTALLDIALOGCAPTION";
        public const string UNINSTALLDIALOGMESSAGE = @"UNINSTALLDIALOGMESSAGE";
        public const string UNINSTALLDIALOGHINT = @"UNINSTALLDIALOGHINT";
        public const string UNINSTALLDIALOGOK = @"UNINSTALLDIALOGOK";
        public const string UNINSTALLDIALOGCANCEL = @"UNINSTALLDIALOGCANCEL";

        public const string FIREFOX_CLOSE_DIALOG_MESSAGE = @"FIREFOXCLOSEDIALOGMESSAGE";
        public const string FIREFOX_CLOSE_DIALOG_HINT = @"FIREFOXCLOSEDIALOGHINT";
        public const string FIREFOX_CLOSE_DIALOG_CAPTION = @"FIREFOXCLOSEDIALOGCAPTION";
        public const string FIREFOX_CLOSE_DIALOG_OK = @"FIREFOXCLOSEDIALOGOK";
        public const string FIREFOX_CLOSE_DIALOG_CANCEL = @"FIREFOXCLOSEDIALOGCANCEL";

        public const string UNINSTALLWARNINGCAPTION = @"UNINSTALLWARNINGCAPTION";
        public const string UNINSTALLWARNINGMESSAGE = @"UNINSTALLWARNINGMESSAGE";
        public const string UNINSTALLWARNINGOK = @"UNINSTALLWARNINGOK";
        public const string UNINSTALLWARNINGCANCEL = @"UNINSTALLWARNINGCANCEL";

        public const string REBOOTDIALOGCAPTION = @"REBOOTDIALOGCAPTION";
        public const string REBOOTDIALOGMESSAGE = @"REBOOTDIALOGMESSAGE";
        public const string REBOOTDIALOGHINT = @"REBOOTDIALOGHINT";
        public const string REBOOTDIALOGOK = @"REBOOTDIALOGOK";
        public const string REBOOTDIALOGCANCEL = @"REBOOTDIALOGCANCEL";

        public const string MAJORDIALOGCAPTION = @"MAJORDIALOGCAPTION";
        public const string MAJORDIALOGMESSAGE = @"MAJORDIALOGMESSAGE";
        public const string MAJORDIALOGHINT = @"MAJORDIALOGHINT";
        public const string MAJORDIALOGOK = @"MAJORDIALOGOK";
        public const string MAJORDIALOGCANCEL = @"MAJORDIALOGCANCEL";

        /// <summary>
        /// Upper bound on how many parent processes are followed, so a long or looping chain stops
        /// after 20 steps.
        /// </summary>
        public const int PARENT_PROCESS_MAX_CHAIN = 20;
        /// <summary>
        /// This is in milliseconds: 5000 means 5 seconds.
        /// </summary>
        public const int DELETE_APP_FOLDER_WAIT_MILLISECOND = 5000;

        /// <summary>
        /// Is neccessary to detect and uninstall old msi package
        /// </summary>
        public static string MsiProductCode =>
            WindowsTools.GetOsArchitecture() != DriverInstaller.ArchitectureLocal.X86
                ? "{F7E7F6C0-052C-4290-927B-97B6A6314405}"
                : "{CDBE98B5-2DB2-4AEF-B495-8929F317A01E}";

        /// <summary>
        /// Static readonly paths are resolved once, when the type is first used, from the account
        /// the action runs under.
        /// </summary>
        public static readonly string AppPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DIRECTORY_NAME);

        public static readonly string PackageCachePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Package Cache");

        public static readonly string WindowsInstallerCachePath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), @"Installer");

        public static readonly string CommonStartMenuProgramsPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu), "Programs");

        // If AppId in installation arguments we use it
        public const string APP_ID = "AppId";

        /// <summary>
        /// Temp file in CommonAppData where we store all parent processes chain
        /// </summary>
        public const string PARENT_PROCESS_CHAIN = "PARENT_PROCESS_CHAIN";

        /// <summary>
        /// This is the property name for the application id, separate from the APP_ID argument name
        /// above.
        /// </summary>
        public const string APPLICATION_ID = "APPLICATION_ID";

        /// <summary>
        /// This has the same value as DIRECTORY_NAME. Changing one does not change the other.
        /// </summary>
        public const string AUTOSTART_KEY = "Sollenix";
        public const string EXECUTABLE_NAME = "Sollenix.exe";

        /// <summary>
        /// Default log location from WixUtilExtension
        /// </summary>
        public const string SOLLENIX_MSI_ERROR_FILE = @"SolleNixMsiError.log";

        public const string APPLICATION_CLOSE_MESSAGE = "CLOSE";
        /// <summary>
        /// The quoted service name must stay equal to JALRONOR_NAME, or starting the service and
        /// checking for it will target different services.
        /// </summary>
        public const string SERVICE_RUN_COMMAND = "net start \"Sollenix Service\"";

        public const string JALRONOR_NAME = "Sollenix Service";

        /// <summary>
        /// Process names carry no ".exe" extension. The GUI process name differs in casing from
        /// SOLLENIX_PROGRAM_NAME.
        /// </summary>
        public const string JALRONOR_PROCESS_NAME = "JalroNor";
        public const string SOLLENIX_GUI_PROCESS_NAME = "Sollenix";

        public const string SOLLENIX_EXTENSION_HOST_PROCESS_NAME = "Sollenix.BrowserExtensionHost";
        /// <summary>
        /// This value is in seconds, while the wait times below and
        /// DELETE_APP_FOLDER_WAIT_MILLISECOND are in milliseconds.
        /// </summary>
        public const int JALRONOR_STOP_TIMEOUT_SECONDS = 30;

        /// <summary>
        /// Wait for processes creation finishing
        /// </summary>
        public const int PROCESS_WAIT_TIME = 5 * 1000;

        // Takes about 15-30 seconds to stop both processes (JalroNor.exe and Sollenix.exe). We should handle this.
        // Tested on Windows 7 x64
        public const int PROCESS_LONG_WAIT_TIME = 30 * 1000;

        /// <summary>
        /// Mutex for checking if Sollenix.exe is running
        /// </summary>
        public const string MUTEX_AGENT_ID = @"SollenixAgent_83570542-C5F8-47BA-B854-DB660C1500BB";

        /// <summary>
        /// This constant is needed only for compatibility with 6.2- versions. Please use SOLLENIX_COMPANY_NAME instead
        /// </summary>
        [Obsolete("This constant is needed only for compatibility with 6.2- versions. Please use SOLLENIX_COMPANY_NAME instead")]
        public const string OBSOLETE_SOLLENIX_COMPANY_NAME = "Cydato LLC";

        /// <summary>
        /// Company name in registry key for MSI
        /// </summary>
        public const string SOLLENIX_COMPANY_NAME = "Sollenix Software Limited";

        /// <summary>
        /// Sollenix registry keyName
        /// </summary>
        public static string SOLLENIX_REG_KEY => @"SOFTWARE\Sollenix";

        /// <summary>
        /// Sollenix shortcut name
        /// </summary>
        public const string SOLLENIX_SHORTCUT_NAME = "SolleNix.lnk";

        /// <summary>
        /// This is the standard Windows Installer property name, so its spelling must stay exact.
        /// </summary>
        public const string PRODUCT_VERSION = "ProductVersion";

        /// <summary>
        /// Old app files location
        /// </summary>
        public static readonly string OldApplicationFilesLocation = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            DIRECTORY_NAME);

        /// <summary>
        /// Sollenix temporary folder name in CommonAppData to keep logs
        /// </summary>
        public const string SOLLENIX_TEMP_LOG_FOLDER_NAME = "Sollenix";

        /// <summary>
        /// The casing here differs from DIRECTORY_NAME and AUTOSTART_KEY. Comparisons against it
        /// depend on case.
        /// </summary>
        public const string SOLLENIX_PROGRAM_NAME = "SolleNix";

        private const string LAUNCHER_EXECUTABLE_NAME = "SolleNix.Launcher.exe";

        private const string LAUNCHER_ARM64_EXECUTABLE_NAME = "SolleNix.Launcher.Arm64.exe";

        /// <summary>
        /// This is worked out again on each read. Only Arm64 gets the Arm64 launcher; x86 and x64
        /// both get SolleNix.Launcher.exe.
        /// </summary>
        public static string LauncherExecutableName => WindowsTools.GetOsArchitecture() !=
                                                       DriverInstaller.ArchitectureLocal.Arm64
                                                           ? LAUNCHER_EXECUTABLE_NAME
                                                           : LAUNCHER_ARM64_EXECUTABLE_NAME;

        private const string LOG_DIRECTORY_NAME = "Logs";

        /// <summary>
        /// Log directory location
        /// </summary>
        public static string LogDirectoryLocation
        {
            // Every read creates the Logs folder, and any missing parent folders, if it is absent.
            // Reading it is never side-effect free and can throw when the per-user roaming folder
            // is not writable.
            get
            {
                // This sits under the per-user ApplicationData folder, not the machine-wide
                // AppPath. The same log folder name resolves to a different path for each user the
                // action runs as.
                var logDir = Path.Combine(OldApplicationFilesLocation, LOG_DIRECTORY_NAME);
                if (!Directory.Exists(logDir))
                {
                    Directory.CreateDirectory(logDir);
                }

                return logDir;
            }
        }

        /// <summary>
        /// Sollenix mutex name on older versions
        /// </summary>
        public static readonly string MutexAppOld = Environment.UserName +
                                                    @"_83570542-C5F8-47BA-B854-DB660C1500BB";
    }
}
