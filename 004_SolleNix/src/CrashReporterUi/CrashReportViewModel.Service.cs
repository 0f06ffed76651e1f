namespace CrashReporterUi
{
    using System;
    using Microsoft.Win32;
    using Newtonsoft.Json;
    using SolleNix.CrashReporter;

    /// <summary>
    /// What CrashReportService reads of the view model: the prefilled email and the user's logs choice.
    /// </summary>
    internal partial class CrashReportViewModel
    {
        public CrashReportViewModel(string messagePlaceholder, string email) : this()
        {
            this.MessagePlaceholder = messagePlaceholder;
            this.Email = email;
        }

        public string MessagePlaceholder { get; }

        public bool IsLogsAllowed => this.NeedToSendLogs;

        private void AddLogFile()
        {
            InteractionService.LogFileAdded = true;
        }

        /// <summary>
        /// Runs the send steps: the log file when logs go with the report, then the settings; a
        /// failing step cancels the send.
        /// </summary>
        private object CallAndInterceptContextUserException(bool send, bool isNeedSend, bool isLogsAllowed, Action addLogFile, Action saveSettings)
        {
            try
            {
                if (isNeedSend && isLogsAllowed)
                {
                    addLogFile();
                }

                saveSettings();
                this.ApplyState();
                return send ? SendState.Sended : SendState.NotNeeded;
            }
            catch (Exception)
            {
                return SendState.Cancel;
            }
        }
    }

    /// <summary>
    /// The user's choices about crash reports.
    /// </summary>
    internal static class InteractionService
    {
        public static bool SendCrashInfoAllowed { get; set; }

        public static bool IsCrashInfoAllowedSet { get; set; }

        public static bool UseIntegrationUserAgent { get; set; }

        public static bool LogFileAdded { get; set; }

        public static bool IsUserSupportActivated(string email) => !string.IsNullOrEmpty(email);

        public static void StringToRegistryValue(string value, string subKey, string name)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(subKey))
            {
                key.SetValue(name, value);
            }
        }
    }

    /// <summary>
    /// The user's crash-report settings as JSON.
    /// </summary>
    internal static class EventCollection
    {
        public static string UserSettingToJson() => JsonConvert.SerializeObject(new
        {
            InteractionService.SendCrashInfoAllowed,
            InteractionService.UseIntegrationUserAgent,
            InteractionService.LogFileAdded
        });
    }

    /// <summary>
    /// Where the crash info is kept in the registry.
    /// </summary>
    internal static class ApplicationMetadata
    {
        public const string CrashInfoRegistrySubKey = @"Software\Sollenix\CrashInfo";

        public const string UserSettingsName = "UserSettings";

        public static void WriteInfoToRegistry(RegistryKey root, string subKey)
        {
            using (RegistryKey key = root.CreateSubKey(subKey))
            {
                key.SetValue("CrashTime", DateTime.UtcNow.ToString("o"));
            }
        }
    }

    /// <summary>
    /// Texts of the report window; no text table came with the first commit, so each gives null.
    /// </summary>
    internal static class Resources
    {
        public static string PrivacyPolicyContent => null;

        public static string PrivacyPolicyFirstColumn => null;

        public static string Header => null;

        public static string Title => null;
    }
}
