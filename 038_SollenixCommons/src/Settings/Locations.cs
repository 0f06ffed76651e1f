using System;
using System.IO;
using Sollenix.Commons.Application;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Workaround;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Files;
using SolleNix.Utils.Common;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Commons.Settings
{
	/// <summary>
	/// Helper class which provides true aspects to file system locations.
	/// </summary>
	public static class Locations
	{
		/// <summary>
		/// The PROGRAM_DATA_FOLDER constant. It's a "Sollenix" string.
		/// </summary>
		public const string PROGRAM_DATA_FOLDER = "Sollenix";

        /// <summary>
        /// The SOLLENIX_DIRECTORY constant. It's a "Sollenix" string.
        /// </summary>
        public const string SOLLENIX_DIRECTORY = "Sollenix";
        /// <summary>
        /// These names are combined with the program data folder or subfolders; renaming one moves
        /// where existing data is looked for.
        /// </summary>
        private const string DatabaseFileName = "sollenix.db";
		private const string ProtoDatabaseFileName = "sollenix_proto.db";
		private const string StatisticsDatabaseFileName = "statistics.db";
		private const string FiltersDatabaseFileName = "filters.db";
		/// <summary>
		/// The BACKUP_SETTINGS_FILE_NAME_PREFIX const. It's a "sollenix_settings_" string.
		/// </summary>
		public const string BACKUP_SETTINGS_FILE_NAME_PREFIX = "sollenix_settings_";
		/// <summary>
		/// The first placeholder is the application version and the second a timestamp, e.g.
		/// "sollenix_settings_7.1-20240101.zip".
		/// </summary>
		private const string BackupSettingsFileNameFormat = "sollenix_settings_{0}-{1}.zip";
		private const string LegacyBrowsingSecurityFileName = "dbase.s3db";
		private const string BrowsingSecurityFileName = "safebrowsing.db";
		private const string LegacyDefaultSettingsFileName = "sfbr.s3db";
		private const string DefaultSettingsFileName = "default.cyvinix";
		private const string LocaleFileName = "locale.dat";
		private const string CrashesDirectoryName = "Crashes";
		private const string ExtensionsDirectoryName = "Extensions";
		private const string MinidumpDirectoryName = "Minidump";
		private const string SettingsDumpDirectoryName = "SettingsDump";
		private const string CoreDirectoryName = "Core";
		private const string DriverTempDirectoryName = "Drivers";
		private const string HarDirectoryName = "Har";
		private const string BackupDirectoryName = "Backups";
		private const string ServiceBackupDirectoryName = "Service";
		private const string UiBackupDirectoryName = "UI";
		private const string TempDirectoryName = "Temp";
		private const string DnsFiltersDirectoryName = "DnsFilters";
		private const string FlagsDirectoryName = "Flags";
		/// <summary>
		/// The FLM_DIRECTORY_NAME constant.
		/// </summary>
		public const string FLM_DIRECTORY_NAME = "FLM";
		/// <summary>
		/// The FLM_STANDARD_DATABASE_FILE_NAME constant.
		/// </summary>
		public const string FLM_STANDARD_DATABASE_FILE_NAME = "agflm_standard.db";
		/// <summary>
		/// The FLM_DNS_DATABASE_FILE_NAME constant.
		/// </summary>
		public const string FLM_DNS_DATABASE_FILE_NAME = "agflm_dns.db";
		private const string HostsManifestsDirectoryName = "HostManifests";
        /// <summary>
        /// The SERVICE_LOG_FILES_DIRECTORY_NAME constant.
        /// </summary>
        public const string SERVICE_LOG_FILES_DIRECTORY_NAME = "service";
        /// <summary>
        /// The AGENT_LOG_FILES_DIRECTORY_NAME constant.
        /// </summary>
        public const string AGENT_LOG_FILES_DIRECTORY_NAME = "agent";
        /// <summary>
        /// The CONSOLE_REDIRECT_DIRECTORY_NAME constant.
        /// </summary>
        public const string CONSOLE_REDIRECT_DIRECTORY_NAME = "console";
        /// <summary>
        /// The TOOLS_LOG_DIRECTORY_NAME constant.
        /// </summary>
        public const string TOOLS_LOG_DIRECTORY_NAME = "tools";
        /// <summary>
        /// The EXTENSION_HOST_LOG_DIRECTORY_NAME constant.
        /// </summary>
        public const string EXTENSION_HOST_LOG_DIRECTORY_NAME = "host";

        /// <summary>
        /// The placeholder takes a timestamp string, so names collide only within that string's
        /// resolution.
        /// </summary>
        private const string CrashInfoFileName = "crash_{0}.dat";
		private const string SettingsDumpFileName = "settings_{0}.dat";
		private const string MinidumpFileName = "cyvinix_minidump_{0}.dmp";
		private const string InitializeFlagFileName = "init.dat";
		private const string FirstShownUiFlagFileName = "shown_ui.dat";
		private const string InstallOrUninstallInProcessFlagFileName = "install_or_uninstall_in_process.dat";
		private const string NewVersionInstallationFlagFileName = "install.dat";
		private const string ShowHideWindowNotificationFlagFileName = "show_hide_window_notification.dat";
        /// <summary>
        /// The UPDATE_FILE_NAME constant.
        /// </summary>
        public const string UPDATE_FILE_NAME = "update.dat";
        /// <summary>
        /// The PENDING_FILE_NAME constant.
        /// </summary>
        public const string PENDING_FILE_NAME = "pending.dat";
		private const string SettingsResetToDefaultsFileName = "settings_reset_to_defaults.dat";
		private const string RebootRequiredFlagFileName = "reboot_required.dat";
		private const string InitialInstallDateFileName = "installed";
		private const string DataUsageFlagFileName = "data_usage.dat";
		private const string ApplicationIdFlagFileName = "app_id.dat";
		private const string InstallationFileName = "SolleNix.lnk";
		private const string SollenixLauncherFileName = "SolleNix.Launcher.exe";
		private const string SollenixLauncherArm64FileName = "SolleNix.Launcher.Arm64.exe";
        /// <summary>
        /// The AGENT_LOG_FILE_BASE_NAME constant.
        /// </summary>
        public const string AGENT_LOG_FILE_BASE_NAME = "agent_{0}";
        /// <summary>
        /// The TOOLS_LOG_FILE_BASE_NAME constant.
        /// </summary>
        public const string TOOLS_LOG_FILE_BASE_NAME = "tools_{0}";
        /// <summary>
        /// The EXTENSION_HOST_LOG_FILE_BASE_NAME constant.
        /// </summary>
        public const string EXTENSION_HOST_LOG_FILE_BASE_NAME = "host_{0}";
        /// <summary>
        /// The SERVICE_LOG_FILE_BASE_NAME constant.
        /// </summary>
        public const string SERVICE_LOG_FILE_BASE_NAME = "service_{0}";
        /// <summary>
        /// The LOG_DIRECTORY_NAME constant.
        /// </summary>
        public const string LOG_DIRECTORY_NAME = "Logs";

		/// <summary>
		/// Gets the true location of current application domain.
		/// </summary>
		public static string CurrentDomainDirectory => AppDomain.CurrentDomain.BaseDirectory;

		/// <summary>
		/// Get the true location of user's profile data that is not tied to any particular user.
		/// </summary>
		public static string ProgramDataDirectory
		{
			get
			{
                // Under unit tests the working directory is used and nothing is created.
                if(UnitTestDetector.IS_DETECTED)
                {
                    return Directory.GetCurrentDirectory();
                }

				// Resolves under the machine-wide application data folder and is created on demand
				// on every access.
				var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PROGRAM_DATA_FOLDER);
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				return path;
			}
		}

		/// <summary>
		/// Gets the true location of SolleNix database.
		/// </summary>
		public static string DatabasePath => Path.Combine(ProgramDataDirectory, DatabaseFileName);

		/// <summary>
		/// Gets the true location of the new SolleNix database.
		/// </summary>
		public static string ProtoDatabasePath => Path.Combine(ProgramDataDirectory, ProtoDatabaseFileName);

		/// <summary>
		/// Gets the true location of the SolleNix statistics database.
		/// </summary>
		public static string StatisticsDatabasePath => Path.Combine(ProgramDataDirectory, StatisticsDatabaseFileName);

		/// <summary>
		/// Gets the true location of the SolleNix filters database.
		/// </summary>
		public static string FiltersDatabasePath => Path.Combine(ProgramDataDirectory, FiltersDatabaseFileName);

		/// <summary>
		/// Gets the format of the settings backup file path in the service backup directory.
		/// </summary>
		private static string ServiceBackupSettingsPathFormat => Path.Combine(ServiceBackupDirectory, BackupSettingsFileNameFormat);

		/// <summary>
		/// Gets the true location of application initialize flag file.
		/// </summary>
		public static string InitializeFlagFile => Path.Combine(FlagsDirectory, InitializeFlagFileName);

		/// <summary>
		/// Gets the true location of application first ui shown flag file.
		/// </summary>
		public static string UiShownFlagFile => Path.Combine(FlagsDirectory, FirstShownUiFlagFileName);

		/// <summary>
		/// Gets the true location of service pending flag file.
		/// </summary>
		public static string PendingFlagFile => Path.Combine(FlagsDirectory, PENDING_FILE_NAME);

		/// <summary>
		/// Gets the true location of application settings reset to defaults flag file.
		/// </summary>
		public static string SettingsResetToDefaultsFile => Path.Combine(FlagsDirectory, SettingsResetToDefaultsFileName);

		/// <summary>
		/// Gets the true location of application reboot required flag file.
		/// </summary>
		public static string RebootRequiredFlagFile => Path.Combine(FlagsDirectory, RebootRequiredFlagFileName);

		/// <summary>
		/// Gets the true location of legacy SolleNix database.
		/// </summary>
		public static string LegacyDatabasePath => Path.Combine(ProgramDataDirectory, LegacyDefaultSettingsFileName);

		/// <summary>
		/// Gets the true location of legacy SolleNix browsing security database.
		/// </summary>
		public static string LegacyBrowsingSecurityDatabasePath => Path.Combine(ProgramDataDirectory, LegacyBrowsingSecurityFileName);

		/// <summary>
		/// Gets the true location of SolleNix browsing security database.
		/// </summary>
		public static string BrowsingSecurityDatabasePath => Path.Combine(ProgramDataDirectory, BrowsingSecurityFileName);

		/// <summary>
		/// Gets the true location of SolleNix dns filters directory.
		/// </summary>
		public static string DnsFiltersDirectory => Path.Combine(ProgramDataDirectory, DnsFiltersDirectoryName);

		/// <summary>
		/// Gets the true location of the filter manager database file.
		/// </summary>
		public static string FilterManagerDirectory
		{
			// Like most directory getters here, it creates the directory when missing, so reading
			// it has a file system side effect.
			get
			{
				var directory = Path.Combine(ProgramDataDirectory, FLM_DIRECTORY_NAME);
				if (!Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
				}
				return directory;
			}
		}

		/// <summary>
		/// Gets the true location of standard filter manager database file.
		/// </summary>
		public static string FilterManagerStandardDatabasePath => Path.Combine(FilterManagerDirectory, FLM_STANDARD_DATABASE_FILE_NAME);

		/// <summary>
		/// Gets the true location of dns filter manager database file.
		/// </summary>
		public static string FilterManagerDnsDatabasePath => Path.Combine(FilterManagerDirectory, FLM_DNS_DATABASE_FILE_NAME);

		/// <summary>
		/// Gets the true location of the default SolleNix settings location.
		/// </summary>
		public static string DefaultSettingsPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DefaultSettingsFileName);

		/// <summary>
		/// Gets the true location of the locale file which contains the UI language.
		/// </summary>
		public static string LocaleFile => Path.Combine(FlagsDirectory, LocaleFileName);

		/// <summary>
		/// The name of the support report's additional-settings file; it is not in the first commit, so it is null.
		/// </summary>
		public static string AdditionalSettingsFile => null;

		/// <summary>
		/// The local path of the service's named pipe, which the service makes accessible once its endpoint
		/// has started; it is not in the first commit, so it is null.
		/// </summary>
		public static string NpipeLocalPath => null;

		/// <summary>
		/// Gets the location of icons for both the black and the white Windows theme.
		/// </summary>
		public static string ApplicationIconsDirectory
		{
			get
			{
				var applicationIconsDirectory = Path.Combine(ProgramDataDirectory, "ApplicationIcons");
				if (!Directory.Exists(applicationIconsDirectory))
				{
					Directory.CreateDirectory(applicationIconsDirectory);
				}

				return applicationIconsDirectory;
			}
		}

		/// <summary>
		/// Gets the true location of log files directory.
		/// </summary>
		public static string LogDirectoryLocation
		{
			get
			{
				var path = Path.Combine(ProgramDataDirectory, "Logs");
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				return path;
			}
		}

		/// <summary>
		/// Gets the true location of crash files directory.
		/// </summary>
		public static string CrashesDirectoryLocation
		{
			get
			{
				var path = Path.Combine(ProgramDataDirectory, CrashesDirectoryName);
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				return path;
			}
		}

		/// <summary>
		/// Gets the true location of the extensions files directory.
		/// </summary>
		public static string ExtensionsDirectoryLocation
		{
			get
			{
				var path = Path.Combine(ProgramDataDirectory, ExtensionsDirectoryName);
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				return path;
			}
		}

		/// <summary>
		/// Gets the true location of the minidump file.
		/// </summary>
		public static string MinidumpDirectoryLocation
		{
			get
			{
				var path = Path.Combine(CrashesDirectoryLocation, MinidumpDirectoryName);
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				return path;
			}
		}

		/// <summary>
		/// Gets the true location of the settings dump file.
		/// </summary>
		public static string SettingsDumpDirectoryLocation
		{
			get
			{
				var path = Path.Combine(CrashesDirectoryLocation, SettingsDumpDirectoryName);
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				return path;
			}
		}

		/// <summary>
		/// Gets the true location of HAR file directory.
		/// </summary>
		public static string HarDirectoryLocation
		{
			get
			{
				var path = Path.Combine(ProgramDataDirectory, HarDirectoryName);
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				return path;
			}
		}

		/// <summary>
		/// Gets the location of the folder that SolleNix uses for temporal files.
		/// </summary>
		public static string TempDirectory
		{
			get
			{
				// Access restrictions are applied only when the directory is created; an existing
				// one is left as found.
				var temp = Path.Combine(ProgramDataDirectory, TempDirectoryName);
				if (!Directory.Exists(temp))
				{
					Directory.CreateDirectory(temp);
					AccessControlUtils.ProtectDirectory(temp);
				}

				return temp;
			}
		}

		/// <summary>
		/// Gets the location of the settings backup files folder.
		/// </summary>
		public static string BackupDirectory
		{
			get
			{
				var path = Path.Combine(ProgramDataDirectory, BackupDirectoryName);
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				return path;
			}
		}

		/// <summary>
		/// Gets the location of the service settings backup files folder.
		/// </summary>
		public static string ServiceBackupDirectory
		{
			get
			{
				var path = Path.Combine(BackupDirectory, ServiceBackupDirectoryName);
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				return path;
			}
		}

		/// <summary>
		/// Gets the location of the features settings backup files folder.
		/// </summary>
		public static string UiBackupDirectory
		{
			get
			{
				var path = Path.Combine(BackupDirectory, UiBackupDirectoryName);
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				return path;
			}
		}

		/// <summary>
		/// Gets the location of the service log files folder.
		/// </summary>
		public static string ServiceLogDirectory
        {
            get
			{
                var logDirPath = Path.Combine(LogDirectoryLocation, SERVICE_LOG_FILES_DIRECTORY_NAME);
				if (!Directory.Exists(logDirPath))
				{
					Directory.CreateDirectory(logDirPath);
				}

				return logDirPath;
			}
		}

		/// <summary>
		/// Gets the location of the common agent log files folder.
		/// </summary>
		public static string AgentLogDirectory
        {
            get
			{
                var logDirPath = Path.Combine(LogDirectoryLocation, AGENT_LOG_FILES_DIRECTORY_NAME);
				if (!Directory.Exists(logDirPath))
				{
					Directory.CreateDirectory(logDirPath);
				}

				return logDirPath;
			}
		}

		/// <summary>
		/// Gets the location of the console log files folder.
		/// </summary>
		public static string ConsoleLogDirectory
		{
			get
			{
                var logDirPath = Path.Combine(LogDirectoryLocation, CONSOLE_REDIRECT_DIRECTORY_NAME);
				if (!Directory.Exists(logDirPath))
				{
					Directory.CreateDirectory(logDirPath);
				}

				return logDirPath;
			}
		}

		/// <summary>
		/// Gets the location of the tools log files folder.
		/// </summary>
		public static string ToolsLogDirectory
        {
            get
            {
                var logDirPath = Path.Combine(LogDirectoryLocation, TOOLS_LOG_DIRECTORY_NAME);
                if (!Directory.Exists(logDirPath))
                {
                    Directory.CreateDirectory(logDirPath);
                }

                return logDirPath;
            }
        }

        /// <summary>
        /// Gets the location of the extension host log files folder.
        /// </summary>
        public static string ExtensionHostLogDirectory
        {
            get
            {
                var logDirPath = Path.Combine(LogDirectoryLocation, EXTENSION_HOST_LOG_DIRECTORY_NAME);
                if (!Directory.Exists(logDirPath))
                {
                    Directory.CreateDirectory(logDirPath);
                }

                return logDirPath;
            }
        }

        /// <summary>
        /// Location of host manifest files
        /// </summary>
        public static string ExtensionHostManifestDirectory
        {
            get
            {
                var path = Path.Combine(ProgramDataDirectory, HostsManifestsDirectoryName);


                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                return path;
            }
        }


        /// <summary>
        /// Gets the location of the Sollenix.Tools.exe location.
        /// </summary>
        /// <summary>
        /// Process name of the Windows service's executable (JalroNor.exe).
        /// </summary>
        public static string SollenixServiceProcessName => Constants.JALRONOR_PROCESS_NAME;

        public static string SollenixToolsExecutablePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Constants.SollenixTools.SolleNixToolsExeName);

		/// <summary>
		/// Gets the location of the SolleNix.Launcher.exe location.
		/// </summary>
		public static string SollenixLauncherExecutablePath
		{
			get
			{
                // The ARM64 launcher is chosen by OS architecture, not by the current process
                // architecture.
                string fileName = WindowsTools.GetOsArchitecture() == ArchitectureLocal.ARM64
                    ? SollenixLauncherArm64FileName
                    : SollenixLauncherFileName;
                
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            }
		}

		/// <summary>
		/// Gets the location of the installation in progress flag file.
		/// </summary>
		public static string InstallOrUninstallInProcessFlagFile => Path.Combine(FlagsDirectory, InstallOrUninstallInProcessFlagFileName);

		/// <summary>
		/// Gets the location of the install flag file.
		/// </summary>
		public static string InstallFlagFile => Path.Combine(ProgramDataDirectory, NewVersionInstallationFlagFileName);

		/// <summary>
		/// Gets the location of the show/hide notification flag file.
		/// </summary>
		public static string ShowHideWindowNotificationFlagFile => Path.Combine(FlagsDirectory, ShowHideWindowNotificationFlagFileName);

		/// <summary>
		/// Gets the location of the update available flag file.
		/// </summary>
		public static string UpdateFlagFile => Path.Combine(FlagsDirectory, UPDATE_FILE_NAME);

        /// <summary>
        /// Gets the location of the ExtensionHost executable path
        /// </summary>
        public static string ExtensionHostExecutablePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Constants.ExtensionHost.SolleNixExtensionHostExeName);

        /// <summary>
        /// Gets the location of the SolleNix executable path
        /// </summary>
        public static string SollenixExecutablePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Constants.Processes.SollenixExeName);

        /// <summary>
        /// Gets the true location of the SolleNix logo png.
        /// </summary>
        public static string SollenixLogoPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Constants.Common.SolleNixLogoPngName);

        /// <summary>
        /// Gets SolleNix installation file path
        /// </summary>
        public static string InstallationFile
        {
            get
            {
                // Falls back to the program data folder if the temp path cannot be obtained.
                try
                {
                    return Path.Combine(Sollenix.Commons.Windows.WindowsTools.GetTempPath(), InstallationFileName);
                }
                catch (Exception ex)
                {
                    Logger.Warn("Locations->InstallationFile cant get temp directory", ex);
                }

                return Path.Combine(ProgramDataDirectory, InstallationFileName);
            }
        }

        /// <summary>
        /// Gets the location of the telemetry enabled flag file.
        /// </summary>
        public static string TelemetryEnabledFlagFile => Path.Combine(FlagsDirectory, "telemetryEnabled.dat");

        /// <summary>
        /// Gets the location of the telemetry app id flag file.
        /// </summary>
        public static string TelemetryAppIdFlagFile => Path.Combine(FlagsDirectory, "telemetryAppId.dat");

		/// <summary>
		/// Creates new yet unoccupied file path for saving settings.
		/// </summary>
		/// <returns></returns>
		public static string CreateBackupSettingsPath(string applicationVersion)
		{
			// Reading the format creates the backup and service backup directories; a same-version
			// backup within one timestamp tick reuses the path.
			return string.Format(ServiceBackupSettingsPathFormat, applicationVersion,
				DateTimeUtils.CurrentDateTimeStraightString);
		}

		/// <summary>
		/// Gets the location of the flags directory.
		/// </summary>
		public static string FlagsDirectory
		{
			get
			{
				var directory = Path.Combine(ProgramDataDirectory, FlagsDirectoryName);
				if (!Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
				}
				return directory;
			}
		}

		/// <summary>
		/// Gets the location of the directory where SolleNix's core copy.
		/// </summary>
		public static string CoreDirectory
		{
			get
			{
				// Protection is applied only on creation, as with the temp directory.
				var directory = Path.Combine(ProgramDataDirectory, CoreDirectoryName);
				if (!Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
					AccessControlUtils.ProtectDirectory(directory);
				}
				return directory;
			}
		}

		/// <summary>
		/// Gets the location of the driver temporary directory.
		/// </summary>
		public static string DriverTempDirectory => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DriverTempDirectoryName);

        /// <summary>
        /// Gets the true location of the minidump file.
        /// </summary>
        public static string GetMiniDumpFilePath()
        {
            // Reading the minidump directory also creates the crashes directory above it.
            return Path.Combine(MinidumpDirectoryLocation, string.Format(MinidumpFileName, DateTimeUtils.CurrentDateTimeStraightString));
        }

        /// <summary>
        /// Gets the true location of the crash information dump file.
        /// </summary>
        public static string GetCrashInfoFilePath()
        {
            return Path.Combine(CrashesDirectoryLocation, string.Format(CrashInfoFileName, DateTimeUtils.CurrentDateTimeStraightString));
        }

        /// <summary>
        /// Gets the true location of the settings dump file.
        /// </summary>
        public static string GetSettingsDumpFilePath()
        {
            return Path.Combine(SettingsDumpDirectoryLocation, string.Format(SettingsDumpFileName, DateTimeUtils.CurrentDateTimeStraightString));
        }

        /// <summary>
        /// Gets the true location of the shortcut file path.
        /// </summary>
        public static string ShortcutPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms), Constants.Common.SolleNixShortcut);
	}
}
