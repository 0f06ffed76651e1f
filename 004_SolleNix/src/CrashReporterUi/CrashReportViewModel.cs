/*
 * Backs the crash report window. Each of its two commands records the user's choice on
 * InteractionService and closes the window. The send path also hands two callbacks to a helper:
 * one attaches a log file, the other saves settings to the registry. The privacy policy text is
 * built only when SendReport runs, so PrivacyPolicyViewModel is null until that call.
 */
namespace CrashReporterUi
{
    using System;
    using System.Windows.Input;
    using SolleNix.CrashReporter;
    using SolleNix.Utils.UI.Helpers;
    using SolleNix.Utils.UI.Wpf;
    using Microsoft.Win32;

    internal partial class CrashReportViewModel : ChromeWindowViewModel
    {
        /// <summary>
        /// Null until SetPrivacyPolicyText runs; exposed read-only through PrivacyPolicyViewModel.
        /// </summary>
        private FormattedTextViewModel privacyPolicyViewModel;

        public ICommand SendCrashReportCommand { get; }

        public ICommand CancelReportCommand { get; }

        private void CancelReport()
        {
            // Both this path and ApplyState raise IsCrashInfoAllowedSet, so it marks that a choice
            // was made, whichever way it went.
            InteractionService.SendCrashInfoAllowed = false;
            InteractionService.IsCrashInfoAllowedSet = true;
            OnRequestClose();
        }

        internal void ApplyState(bool useUserAgent = true)
        {
            // Unlike CancelReport, this also sets the user agent flag, true unless the caller
            // passes false.
            InteractionService.UseIntegrationUserAgent = useUserAgent;
            InteractionService.SendCrashInfoAllowed = true;
            InteractionService.IsCrashInfoAllowedSet = true;
            OnRequestClose();
        }

        private void SendReportExecute(bool o)
        {
            var isNeedSend = NeedToSendLogs;
            // Support activation is checked against whatever Email holds at the moment of sending.
            var isLogsAllowed = InteractionService.IsUserSupportActivated(Email);

            if (SendState.Cancel == (SendState)CallAndInterceptContextUserException(
                    o, isNeedSend, isLogsAllowed, () => AddLogFile(), () =>
                    {
                        // The settings JSON and the application info both go under the crash-info
                        // subkey of the current user hive.
                        var savedUserSettings = EventCollection.UserSettingToJson();
                        ApplicationMetadata.WriteInfoToRegistry(Registry.CurrentUser, ApplicationMetadata.CrashInfoRegistrySubKey);
                        InteractionService.StringToRegistryValue(savedUserSettings, ApplicationMetadata.CrashInfoRegistrySubKey, ApplicationMetadata.UserSettingsName);
                    }))
            {
                return;
            }
        }

        public CrashReportViewModel()
        {
            // Always passes true, whatever the command parameter is.
            SendCrashReportCommand = new RelayCommand(o => SendReportExecute(true));
            CancelReportCommand = new RelayCommand(o => CancelReport());
        }

        public FormattedTextViewModel PrivacyPolicyViewModel => privacyPolicyViewModel;

        private void SetPrivacyPolicyText()
        {
            privacyPolicyViewModel = new FormattedTextViewModel { ContentString = Resources.PrivacyPolicyContent };
            var columnNames = Resources.PrivacyPolicyFirstColumn;
            // A null or empty resource leaves both headers unset. For "Name:Value", the split
            // gives "Name" and "Value"; any text after a second colon is dropped.
            if (!string.IsNullOrEmpty(columnNames))
            {
                PrivacyPolicyViewModel.Column1Header = columnNames.Split(':')[0];
                PrivacyPolicyViewModel.Column2Header = columnNames.Split(':')[1];
            }
        }

        public override string DisplayName => Text.Get("Window.Title.Text");

        public string Header => Resources.Header;
        public string Title => Resources.Title;
        public void SendReport()
        {
            SetPrivacyPolicyText();
        }

        /// <summary>
        /// Starts true, so logs are sent unless the user clears it.
        /// </summary>
        public bool NeedToSendLogs { get; set; } = true;

        public string Message { get; set; }

        public string Email { get; set; }

        public bool IsEmailValid
        {
            get;
            set;
        } = true;

        public override string CloseButtonString => Text.Get("Window.CloseButton.Text");
    }
}
