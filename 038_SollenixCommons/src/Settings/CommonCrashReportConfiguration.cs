using System;
using System.Collections.Generic;
using System.Globalization;
using Sollenix.Commons.Application;
using SolleNix.Utils.Product;

namespace Sollenix.Commons.Settings
{
    public class CommonCrashReportConfiguration
    {
        /// <summary>
        /// Both crash-report endpoints must use the same key and project number to reach the same
        /// project.
        /// </summary>
        private const string DsnUrlCrashReport = "https://YOUR_SENTRY_KEY@sentry.example/48";
        private const string DumpUrlCrashReport = "https://sentry.example/api/48/minidump/?sentry_key=YOUR_SENTRY_KEY";

        public string ServiceProcessName => Constants.Processes.JalroNorExeName;

        public string UiProcessName => Constants.Processes.SollenixExeName;

        public string ApplicationId => ApplicationUtils.ApplicationId;

        public string PrivacyLink => ForwardLinks.PrivacyCrashReportLink;

        public string ProductVersion => ApplicationUtils.ProductVersion;

        /// <summary>
        /// The product name reported for crashes is the UI executable name, same as UiProcessName.
        /// </summary>
        public string ProductName => Constants.Processes.SollenixExeName;

        public string SentryDsnUrl => DsnUrlCrashReport;

        public string CrashesDirectoryLocation => Locations.CrashesDirectoryLocation;

        /// <summary>
        /// A new dictionary is built on every access, and reading it creates any missing log
        /// directory.
        /// </summary>
        public Dictionary<string, string> LogDirectories => new Dictionary<string, string>
        {
            { Locations.AGENT_LOG_FILES_DIRECTORY_NAME, Locations.AgentLogDirectory },
            { Locations.SERVICE_LOG_FILES_DIRECTORY_NAME, Locations.ServiceLogDirectory },
            { Locations.CONSOLE_REDIRECT_DIRECTORY_NAME, Locations.ConsoleLogDirectory },
        };

        public string ShownVersion => ApplicationUtils.ShownVersion;

        /// <summary>
        /// Each call builds a new timestamped name, so two calls can return different paths.
        /// </summary>
        public string GetMiniDumpFilePath()
        {
            return Locations.GetMiniDumpFilePath();
        }

        public string GetCrashInfoFilePath()
        {
            return Locations.GetCrashInfoFilePath();
        }

        public string GetSettingsDumpFilePath()
        {
            return Locations.GetSettingsDumpFilePath();
        }

        public string SentryDumpApiUrl => DumpUrlCrashReport;

        /// <summary>
        /// The crash attributes and the report window read these; the user's e-mail is the one typed in the
        /// report dialog, so none is configured here. The logger name each program's configuration gives itself
        /// (a member named Logger here would hide their Logger class).
        /// </summary>
        public string UserId => ApplicationId;

        public string User => Environment.UserName;

        public string UserEmail => null;

        /// <summary>NaN lets the report window size itself to its content.</summary>
        public double CrashReportControlWidth => double.NaN;

        public string AttributeDateFormat => "s";

        public string CrashAttributeLevel => "error";

        public string MachineName => Environment.MachineName;

        public string OsName => SolleNix.Utils.Base.Utils.WindowsTools.GetWindowsVersionWithOsName();

        public string CurrentCulture => CultureInfo.CurrentUICulture.Name;

        /// <summary>An absolute path, so the crash reporter's combine with its own folder keeps it.</summary>
        public string CrashReportFolder => CrashesDirectoryLocation;
    }
}
