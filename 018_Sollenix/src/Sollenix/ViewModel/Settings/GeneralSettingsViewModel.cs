/*
 * Backs the general settings page: it exposes the client settings service's general, network and
 * proxy settings for binding, wraps three network switches and the language choice in confirmation
 * prompts, and offers three commands that open inner dialogs. Network flags are read from and
 * written straight to the NetworkSettingsUI held by the service, while the language goes to its
 * GeneralSettingsUI. Setters raise PropertyChanged even when the user cancels, so bound controls
 * re-read the unchanged value and snap back. Certificate reinstall and proxy test both run their
 * service call inside a ProgressDialogViewModel shown through App.ShowInnerDialogView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Sollenix.Commons.Threading;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Windows;
using Sollenix.Command;
using Sollenix.Global.Model.Enums;
using Sollenix.Helpers;
using Sollenix.UI;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.ViewModel.Dialogs;

namespace Sollenix.ViewModel.Settings
{
    /// <summary>
    /// View model for general settings.
    /// </summary>
    internal class GeneralSettingsViewModel : SettingsModelBase, IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// Source of every settings object this view model exposes; all reads and writes go through
        /// its GeneralSettingsUI and NetworkSettingsUI.
        /// </summary>
        private readonly IClientSettingsService m_SettingsService;

        /// <summary>
        /// Commands are created on first access and cached, so repeated binding reads get the same
        /// instance.
        /// </summary>
        private ICommand m_ManageHttpsExclusionCommand;

        private ICommand m_TestProxyCommand;

        private ICommand m_ReinstallSslCertificateCommand;

        /// <summary>
        /// Assigned only on the first language assignment; see ShowRestartWarningAndSetLocale.
        /// </summary>
        private CultureInfo m_SelectedLanguage;

        /// <summary>
        /// True until the first SelectedLanguage assignment, which is applied without a prompt or
        /// restart.
        /// </summary>
        private bool m_IsInitialSet = true;
        #endregion

        #region Constructor

        public GeneralSettingsViewModel(IClientSettingsService settingsService)
        {
            this.m_SettingsService = settingsService;
        }
        #endregion

        /// <summary>
        /// Reset SSL certificate.
        /// </summary>
        public ICommand ReinstallSslCertificateCommand
        {
            get { return m_ReinstallSslCertificateCommand ?? (m_ReinstallSslCertificateCommand = new DelegateCommand(ReinstallSslCertificate)); }
        }

        /// <summary>
        /// Manage https exclusions.
        /// </summary>
        public ICommand ManageHttpsExclusionCommand
        {
            get { return m_ManageHttpsExclusionCommand ?? (m_ManageHttpsExclusionCommand = new DelegateCommand(ManageHttpsExclusion)); }
        }

        /// <summary>
        /// Test current proxy configuration.
        /// </summary>
        public ICommand TestProxyCommand
        {
            get { return m_TestProxyCommand ?? (m_TestProxyCommand = new DelegateCommand(TestProxy)); }
        }

        /// <summary>
        /// Gets or sets current language.
        /// </summary>
        public CultureInfo SelectedLanguage
        {
            get { return m_SelectedLanguage; }
            set
            { 
                ShowRestartWarningAndSetLocale(value);
                // Raised whether or not the change was confirmed, so a bound selector re-reads the
                // getter and shows the field's value rather than the rejected choice.
                OnPropertyChanged(nameof(SelectedLanguage));
            }
        }

        /// <summary>
        /// Flag indicatint that WFP driver should be used.
        /// </summary>
        public bool IsWfpDriverEnabled
        {
            get
            {
                return NetworkSettingsUI.IsWfpDriverEnabled;
            }
            set
            {
                // Every assignment, even one equal to the current value, asks for confirmation;
                // only OK writes the flag to the network settings.
                var result = MessageBox.Show(Application.Current.MainWindow, Sollenix.UI.Properties.Resources.NetworkSettingsSwitchDriverConfirmationDescription,
                    Sollenix.UI.Properties.Resources.NetworkSettingsSwitchDriverConfirmationTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.OK)
                {
                    NetworkSettingsUI.IsWfpDriverEnabled = value;
                }

                // Raised even on Cancel so a bound check box reverts to the stored value.
                OnPropertyChanged(nameof(this.IsWfpDriverEnabled));
            }
        }

        /// <summary>
        /// Flag indicating that we should not filter traffic for EV sites.
        /// </summary>
        public bool IgnoreEvSslCertificates
        {
            get
            {
                return NetworkSettingsUI.IgnoreEvSslCertificates;
            }
            set
            {
                // Same confirm-then-write pattern as IsWfpDriverEnabled: Cancel leaves the stored
                // flag unchanged.
                var result = MessageBox.Show(Application.Current.MainWindow, Sollenix.UI.Properties.Resources.NetworkSettingsIgnoreEvConfirmationDescription,
                    Sollenix.UI.Properties.Resources.NetworkSettingsIgnoreEvConfirmationTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.OK)
                {
                    NetworkSettingsUI.IgnoreEvSslCertificates = value;
                }

                OnPropertyChanged(nameof(this.IgnoreEvSslCertificates));
            }
        }

        /// <summary>
        /// Flag indicating that we should filter ssl.
        /// </summary>
        public bool IsFilterHttpsEnabled
        {
            get
            {
                return NetworkSettingsUI.IsFilterHttpsEnabled;
            }
            set
            {
                // Only turning HTTPS filtering off needs confirmation; turning it on is applied at
                // once.
                if (!value)
                {
                    var result = MessageBox.Show(Application.Current.MainWindow, Sollenix.UI.Properties.Resources.NetworkSettingsFilterHttpsConfirmationDescription,
                    Sollenix.UI.Properties.Resources.NetworkSettingsFilterHttpsConfirmationTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                    if (result == MessageBoxResult.OK)
                    {
                        NetworkSettingsUI.IsFilterHttpsEnabled = false;
                    }
                }
                else
                {
                    NetworkSettingsUI.IsFilterHttpsEnabled = true;
                }

                OnPropertyChanged(nameof(this.IsFilterHttpsEnabled));
            }
        }

        /// <summary>
        /// Flag indicating that wfp driver is supported.
        /// </summary>
        public bool IsWfpDriverSupported
        {
            get
            {
                // Support is decided solely by the OS version check.
                return WindowsTools.IsWindows7OrNewer;
            }
        }

        /// <summary>
        /// Show warning message about app restart and sets language.
        /// </summary>
        /// <param name="value"></param>
        private void ShowRestartWarningAndSetLocale(CultureInfo value)
        {
            // The first call only records the culture, in both the field and the service, and
            // returns without a prompt or restart.
            if (m_IsInitialSet)
            {
                //ok. Do not show message.
                m_IsInitialSet = false;
                m_SelectedLanguage = value;
                m_SettingsService.GeneralSettingsUI.SelectedLanguage = value;
                return;
            }

            // Later calls ask in a topmost message box; on OK the culture is stored in the service
            // and App.RestartApp is passed to ThreadingUtils.Delay with a three-second TimeSpan,
            // on Cancel nothing is stored. In both cases m_SelectedLanguage keeps the culture from
            // the first call.
            var result = Helpers.MessageBoxHelper.MessageBoxShowTopmost(Resources.LanguageChangeWarningCaption, Resources.LanguageChangeWarningDescription, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            if (result == MessageBoxResult.OK)
            {
                m_SettingsService.GeneralSettingsUI.SelectedLanguage = value;
                ThreadingUtils.Delay(App.RestartApp, TimeSpan.FromSeconds(3));
            }
        }

        /// <summary>
        /// Display name.
        /// </summary>
        public override string DisplayName
        {
            // A fixed string, not a resource lookup.
            get { return "SettingsGeneral"; }
        }

        public GeneralSettingsUI GeneralSettingsUI
        {
            get { return m_SettingsService.GeneralSettingsUI; }
        }

        public ProxySettingsUI ProxySettingsUI
        {
            get { return m_SettingsService.NetworkSettingsUI.ProxySettings; }
        }

        public NetworkSettingsUI NetworkSettingsUI
        {
            get
            {
                return m_SettingsService.NetworkSettingsUI;
            }
        }

        /// <summary>
        /// IDataErrorInfo indexer: null for every column means no property ever reports a
        /// validation error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// An empty string means no object-level error.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reinstall SSL filtering certificate.
        /// </summary>
        private void ReinstallSslCertificate()
        {
            // When a filtered browser appears to be running, the user must confirm first; Cancel
            // returns with nothing changed.
            bool hasOpenBrowsers = CheckOpenBrowsers();
            if (hasOpenBrowsers)
            {
                var result = MessageBox.Show(App.Current.MainWindow, Sollenix.UI.Properties.Resources.NetworkSettingsReinstallCertificateAlertDescription, Sollenix.UI.Properties.Resources.NetworkSettingsReinstallCertificateAlertTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (result != MessageBoxResult.OK)
                {
                    return;
                }
            }

            // Wrapped as a Func<object> returning null to fit ProgressDialogViewModel; the
            // reinstall runs inside the progress dialog, and its SuccessAction calls
            // ShowInnerDialogView with null.
            Func<object> action = () => { m_SettingsService.ReinstallSslCertificate(); return null; };
            var progress = new ProgressDialogViewModel(action, this, null, 630, 435) { Title = Resources.NetworkSettingsReinstallCertificateProgressTitle, InvokeButtonText = Resources.NetworkSettingsReinstallCertificateProgressButtonText, ProgressText = Resources.NetworkSettingsReinstallCertificateProgressText, 
                SuccessText = Resources.NetworkSettingsReinstallCertificateProgressSuccessText, SuccessAction = () => App.ShowInnerDialogView(null, true) };
            App.ShowInnerDialogView(progress, true);
        }

        /// <summary>
        /// Check for active browsers
        /// </summary>
        /// <returns></returns>
        private bool CheckOpenBrowsers()
        {
            // Returns true when any filtered application of type Browser has an executable name
            // exactly matching a running process name. Example: ExecutableNames {"a.exe","b.exe"}
            // and running names {"b.exe","c.exe"} intersect on "b.exe", giving true.
            IEnumerable<FilteredApplicationUI> browsers;

            try
            {
                List<string> processNames = GetActiveProcessNames();

                browsers = m_SettingsService.NetworkSettingsUI.FilteredApplications.Where(x => x.ApplicationType == FilteredApplicationType.Browser);

                // Intersect uses the default string comparer, so matching is case-sensitive.
                return browsers.Any(ui => ui.ExecutableNames.Intersect(processNames).Any());
            }
            catch (Exception ex)
            {
                // Any failure, such as reading the task list, is logged and reported as no open
                // browsers, so the reinstall then goes ahead without the warning.
                Logger.Error("Can't get active browsers for ssl message: {0}", ex);
                return false;
            }
        }

        /// <summary>
        /// Gets active process names
        /// </summary>
        /// <returns></returns>
        private List<string> GetActiveProcessNames()
        {
            // Builds the name list from the WindowsTools.TaskList text, one entry per non-empty
            // line.
            List<string> processNames = new List<string>();
            using (var sr = new StringReader(WindowsTools.TaskList))
            {
                var line = sr.ReadLine();
                while (line != null)
                {
                    // Only exactly empty lines are skipped; a line of only spaces yields no tokens
                    // and FirstOrDefault adds null for it.
                    if (!string.Equals(line, string.Empty))
                    {
                        // Splitting on spaces into at most two parts keeps just the first token:
                        // "a.exe   1234 Console" yields "a.exe". A name containing a space is cut
                        // at that space.
                        var processName = line.Split(new[] { " " }, 2, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                        processNames.Add(processName);
                    }

                    line = sr.ReadLine();
                }

                return processNames;
            }
        }

        /// <summary>
        /// Manage https exclusions.
        /// </summary>
        private void ManageHttpsExclusion()
        {
            // The dialog receives this view model and the same settings service instance this page
            // reads from.
            var dialog = new HttpsExclusionViewModel(this, null, m_SettingsService);
            App.ShowInnerDialogView(dialog, true);
        }

        /// <summary>
        /// Test current proxy configuration.
        /// </summary>
        private void TestProxy()
        {
            // Without a host, or with port 0, the command returns silently and no dialog is shown.
            if (string.IsNullOrEmpty(NetworkSettingsUI.ProxySettings.ProxyHost) 
                || NetworkSettingsUI.ProxySettings.ProxyPort == 0)
            {
                return;
            }

            // The action signals failure by throwing with the localized proxy error text, since a
            // null return is its success value.
            Func<object> action = () =>
            {
                var result = m_SettingsService.CheckProxyConfiguration();
                if (result)
                {
                    return null;
                }

                throw new Exception(Resources.NetworkSettingsCheckingProxyError);
            };

            var dialog = new ProgressDialogViewModel(action, this, null, 630, 435) { Title = Resources.NetworkSettingsProxyTitle, InvokeButtonText = Resources.NetworkSettingsCheckProxy,
                ProgressText = Resources.NetworkSettingsCheckingProxyConfig, SuccessText = Resources.NetworkSettingsCheckingProxySuccess,
                SuccessAction = () => App.ShowInnerDialogView(null, true)
            };

            App.ShowInnerDialogView(dialog, true);
        }
    }
}
