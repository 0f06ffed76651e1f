/*
 * Builds the file-system paths the program uses. Most are under the Sollenix folder in the
 * machine-wide application data directory, with flag files in the temp folder and executables
 * under Program Files (x86) or next to the running assembly. Every property recomputes its path on
 * each read, and nested paths build on others, so Logs, Crashes and Backup feed the log, dump and
 * settings paths. Nothing here creates directories or files; the strings are only combined.
 */
namespace Sollenix.Global.Settings
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;


    public abstract class Locations
    {
        public const string PROGRAM_DATA_FOLDER = "Sollenix";

        public const string SERVICE_LOG_FILES_DIRECTORY_NAME = "service";
        public const string AGENT_LOG_FILES_DIRECTORY_NAME = "agent";
        public const string CONSOLE_REDIRECT_DIRECTORY_NAME = "console";

        public const string SOLLENIX_DIRECTORY = "Sollenix";

        /// <summary>
        /// The root of most paths below; CommonApplicationData is shared by all users, so the same
        /// folder is reached whatever account runs the code.
        /// </summary>
        public static string ProgramDataDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PROGRAM_DATA_FOLDER);

        public static string DatabasePath => Path.Combine(ProgramDataDirectory, "Database", "database.db");

        /// <summary>
        /// Path.GetTempPath follows the running account's temp folder, so these flag files are seen
        /// only by processes sharing that folder. InstallInProcessFlagFile instead sits under
        /// ProgramDataDirectory\Temp.
        /// </summary>
        public static string InitializeFlagFile => Path.Combine(Path.GetTempPath(), "sollenix.init.flag");

        public static string PendingFlagFile => Path.Combine(Path.GetTempPath(), "sollenix.pending.flag");

        /// <summary>
        /// The Legacy paths sit directly in ProgramDataDirectory, while the current databases live
        /// in their own Database and BrowsingSecurity subfolders.
        /// </summary>
        public static string LegacyDatabasePath => Path.Combine(ProgramDataDirectory, "database.db");

        public static string LegacyBrowsingSecurityDatabasePath => Path.Combine(ProgramDataDirectory, "browsingsecurity.db");

        public static string BrowsingSecurityDatabasePath => Path.Combine(ProgramDataDirectory, "BrowsingSecurity", "browsingsecurity.db");

        public static string DnsFiltersDirectory => Path.Combine(ProgramDataDirectory, "Filters");

        /// <summary>
        /// Lands in the same Backup folder as CreateBackupSettingsPath results but is built from
        /// ProgramDataDirectory directly rather than through BackupDirectory.
        /// </summary>
        public static string DefaultSettingsPath => Path.Combine(ProgramDataDirectory, "Backup", "settings.default.4.0.json");
        public static string LocaleFile => Path.Combine(ProgramDataDirectory, "locale.json");

        public static string ApplicationIconsDirectory => Path.Combine(ProgramDataDirectory, "Icons");

        public static string LogDirectoryLocation => Path.Combine(ProgramDataDirectory, "Logs");

        public static string CrashesDirectoryLocation => Path.Combine(ProgramDataDirectory, "Crashes");

        public static string ExtensionsDirectoryLocation => Path.Combine(ProgramDataDirectory, "Extensions");

        public static string MinidumpDirectoryLocation => Path.Combine(CrashesDirectoryLocation, "dumps");

        public static string HarDirectoryLocation => Path.Combine(ProgramDataDirectory, "Har");

        public static string TempDirectory => Path.Combine(ProgramDataDirectory, "Temp");

        public static string BackupDirectory => Path.Combine(ProgramDataDirectory, "Backup");

        public static string ServiceLogDirectory => Path.Combine(LogDirectoryLocation, SERVICE_LOG_FILES_DIRECTORY_NAME);

        public static string AgentLogDirectory => Path.Combine(LogDirectoryLocation, AGENT_LOG_FILES_DIRECTORY_NAME);

        public static string ConsoleLogDirectory => Path.Combine(LogDirectoryLocation, CONSOLE_REDIRECT_DIRECTORY_NAME);

        public static string ToolsLogDirectory => Path.Combine(LogDirectoryLocation, "Tools");

        public static string ExtensionHostLogDirectory => Path.Combine(LogDirectoryLocation, "ExtensionHost");

        /// <summary>
        /// Points under AppData\Local of the Windows system profile, not the current user's
        /// profile.
        /// </summary>
        public static string ExtensionHostManifestDirectory => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.Windows), "System32", "config", "systemprofile", "AppData", "Local", "Google", "Chrome", "User Data");

        public static string ToolsExecutablePath => Path.Combine(BackupDirectory, "tools", "sollenix.tools.exe");

        public static string InstallInProcessFlagFile => Path.Combine(TempDirectory, ".install.flag.inprocess");

        public static string InstallFlagFile => Path.Combine(Path.GetTempPath(), ".install.flag");

        /// <summary>
        /// This and SollenixExecutablePath are fixed under Program Files (x86)\Sollenix\SolleNix.
        /// InstallationFile and SollenixLogoPath are instead resolved next to the running assembly
        /// through CoreDirectory.
        /// </summary>
        public static string ExtensionHostExecutablePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Sollenix", "SolleNix", "sollenix.dll");

        public static string SollenixExecutablePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Sollenix", "SolleNix", "Sollenix.exe");
        public static string SollenixLogoPath => Path.Combine(CoreDirectory, "logo.png");

        public static string InstallationFile => Path.Combine(CoreDirectory, "sollenix.exe");

        /// <summary>
        /// With applicationVersion "4.1" this gives Backup\settings.4.1.json; the version string is
        /// inserted unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CreateBackupSettingsPath(string applicationVersion) => Path.Combine(BackupDirectory, $"settings.{applicationVersion}.json");

        /// <summary>
        /// hh is the 12-hour clock and no AM/PM marker is added, so a local time of 13:05:07
        /// becomes 010507 in the name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CreateAgentLogFileName() => Path.Combine(AgentLogDirectory, $"agent_log_{DateTime.Now:yyyyMMdd_hhmmss}.log");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CreateToolsLogFileName() => Path.Combine(ToolsLogDirectory, $"tools_log_{DateTime.Now:yyyyMMdd_hhmmss}.log");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CreateExtensionHostLogFileName() => Path.Combine(ExtensionHostLogDirectory, $"extensionhost_log_{DateTime.Now:yyyyMMdd_hhmmss}.log");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CreateServiceLogFileName() => Path.Combine(ServiceLogDirectory, $"service_log_{DateTime.Now:yyyyMMdd_hhmmss}.log");

        /// <summary>
        /// Directory of the assembly holding this code, taken from its Location, so it follows
        /// wherever that assembly was loaded from rather than a fixed install path.
        /// </summary>
        public static string CoreDirectory => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public static string DriverTempDirectory => Path.Combine(ProgramDataDirectory, "drivertemp");

        /// <summary>
        /// Dumps go to Crashes\dumps and crash info to Crashes itself, both named by the local-time
        /// stamp. A dump and a crash file written in the same second therefore share their
        /// yyyyMMdd_hhmmss prefix.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMiniDumpFilePath()
            => Path.Combine(MinidumpDirectoryLocation, DateTime.Now.ToString("yyyyMMdd_hhmmss") + ".dmp");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCrashInfoFilePath()
            => Path.Combine(CrashesDirectoryLocation, DateTime.Now.ToString("yyyyMMdd_hhmmss") + ".crash.json");

        public static string ShortcutPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), "SolleNix.lnk");
    }
}
