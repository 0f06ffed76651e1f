/*
 * View model for the network settings page, reading and writing the NetworkSettingsUI object held
 * by the client settings service. Its commands wrap slow service calls (certificate reinstall,
 * proxy check) in a ProgressDialogViewModel, or open the HTTPS exclusion dialog, through
 * App.ShowInnerDialogView. The boolean setters ask for confirmation in a message box before
 * writing through to NetworkSettingsUI, then raise PropertyChanged whatever the answer. Before a
 * certificate reinstall, running process names parsed from WindowsTools.TaskList are matched
 * against the executables of filtered browsers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Sollenix;
using Sollenix.Command;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Windows;
using Sollenix.Global.Model.Enums;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Dialogs;
using Application = System.Windows.Application;

namespace oi3ix6Bwk2ALVjuNtK
{
    #region NetworkSettingsViewModel
    internal class NetworkSettingsViewModel : SettingsModelBase
    {
        /// <summary>
        /// Supplies NetworkSettingsUI and runs the reinstall and proxy checks; the exclusion dialog
        /// receives the same instance.
        /// </summary>
        private readonly IClientSettingsService clientSettingsService;

        #region Commands
        #region ManageHttpsExclusionCommand
        private ICommand manageHttpsExclusionCommand;
        /// <summary>
        /// Created on first access and reused afterwards; the same pattern is used for the other
        /// two commands.
        /// </summary>
        public ICommand ManageHttpsExclusionCommand => manageHttpsExclusionCommand ?? (manageHttpsExclusionCommand = new DelegateCommand(ManageHttpsExclusion));
        #endregion

        #region ReinstallSslCertificateCommand
        private ICommand reinstallSslCertificateCommand;
        public ICommand ReinstallSslCertificateCommand => reinstallSslCertificateCommand ?? (reinstallSslCertificateCommand = new DelegateCommand(ReinstallSslCertificate));
        #endregion

        #region TestProxyCommand
        private ICommand testProxyCommand;
        public ICommand TestProxyCommand => testProxyCommand ?? (testProxyCommand = new DelegateCommand(TestProxyCommandExecute));
        #endregion
        #endregion

        #region Properties
        #region ProxySettingsUI
        /// <summary>
        /// Null when NetworkSettingsUI is null, through the null-conditional access.
        /// </summary>
        public ProxySettingsUI ProxySettingsUI => NetworkSettingsUI?.ProxySettings;
        #endregion

        #region NetworkSettingsUI
        public NetworkSettingsUI NetworkSettingsUI => clientSettingsService.NetworkSettingsUI;
        #endregion

        #region DisplayName
        /// <summary>
        /// Read once when the instance is created; the as cast gives null if the resource is
        /// missing or is not a string.
        /// </summary>
        public override string DisplayName { get; } = SollenixApp.ApplicationResourceDictionary["ltNetworkSettingsTitle"] as string;
        #endregion
        #endregion

        #region Commands handlers
        private void ReinstallSslCertificate()
        {
            // A warning is shown only when a filtered browser is running, and Cancel stops the
            // reinstall before any dialog opens.
            if (IsAnyFilteredBrowserRunning())
            {
                var dialogResult = MessageBox.Show(Application.Current.MainWindow, Resources.NetworkSettingsReinstallCertificateAlertDescription, Resources.NetworkSettingsReinstallCertificateAlertTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);

                if (dialogResult != MessageBoxResult.OK)
                {
                    return;
                }
            }

            // The work is not run here but handed to the progress dialog; it returns null because
            // no result is needed.
            Func<object> action = delegate
            {
                clientSettingsService.ReinstallSslCertificate();
                return null;
            };

            var dlg = new ProgressDialogViewModel(action, this, null, 630, 435)
            {
                Title = Resources.NetworkSettingsReinstallCertificateProgressTitle,
                InvokeButtonText = Resources.NetworkSettingsReinstallCertificateProgressButtonText,
                ProgressText = Resources.NetworkSettingsReinstallCertificateProgressText,
                SuccessText = Resources.NetworkSettingsReinstallCertificateProgressSuccessText,
                SuccessAction = delegate { App.ShowInnerDialogView(null, true); }
            };

            App.ShowInnerDialogView(dlg, true);
        }

        /// <summary>
        /// Any exception is logged and treated as no browser running, so a failed process lookup
        /// skips the warning but does not block the reinstall.
        /// </summary>
        private bool IsAnyFilteredBrowserRunning()
        {
            try
            {
                var processNames = GetRunningProcessNames();
                var filteredBrowsers = NetworkSettingsUI.FilteredApplications.Where(app => app.ApplicationType == FilteredApplicationType.Browser);
                // Names are compared with the default string comparer, so they must match exactly.
                // For example, ExecutableNames containing "chrome.exe" matches a task list line
                // starting "chrome.exe   1234 Console".
                return filteredBrowsers.Any(filteredBrowser => filteredBrowser.ExecutableNames.Intersect(processNames).Any());
            }
            catch (Exception ex)
            {
                Logger.Error("Error while looking for running filtered browsers: {0}", ex);
                return false;
            }
        }

        private List<string> GetRunningProcessNames()
        {
            var processNames = new List<string>();
            using (var reader = new StringReader(WindowsTools.TaskList))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Blank lines in the task list output are skipped and produce no entry.
                    if (line == string.Empty)
                    {
                        continue;
                    }

                    // Splits into at most two parts on spaces, dropping empty pieces, and keeps
                    // the first token. A line holding only spaces has no token, so FirstOrDefault
                    // adds null.
                    var processName = line.Split(new[] { " " }, 2, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                    processNames.Add(processName);
                }
            }

            return processNames;
        }

        private void TestProxyCommandExecute()
        {
            // Returns silently, with no dialog and no message, when the host is empty or the port
            // is 0.
            if (string.IsNullOrEmpty(NetworkSettingsUI.ProxySettings.ProxyHost) || NetworkSettingsUI.ProxySettings.ProxyPort == 0)
            {
                return;
            }

            Func<object> action = delegate
            {
                var res = clientSettingsService.CheckProxyConfiguration();
                if (res)
                {
                    return null;
                }

                // A false result from the check becomes an exception carrying the localized error
                // text, so the action reports failure by throwing rather than through its return
                // value.
                throw new Exception(Resources.NetworkSettingsCheckingProxyError);
            };

            var dlg = new ProgressDialogViewModel(action, this, null, 630, 435)
            {
                Title = Resources.NetworkSettingsProxyTitle,
                InvokeButtonText = Resources.NetworkSettingsCheckProxy,
                ProgressText = Resources.NetworkSettingsCheckingProxyConfig,
                SuccessText = Resources.NetworkSettingsCheckingProxySuccess,
                SuccessAction = delegate { App.ShowInnerDialogView(null, true); }
            };

            App.ShowInnerDialogView(dlg, true);
        }

        private void ManageHttpsExclusion()
        {
            // The dialog gets this view model and the shared service, so exclusions are edited
            // against the same settings.
            var dialogViewModel = new HttpsExclusionViewModel(this, null, clientSettingsService);
            App.ShowInnerDialogView(dialogViewModel, true);
        }
        #endregion

        #region Misc
        public bool IsFilterHttpsEnabled
        {
            get { return NetworkSettingsUI.IsFilterHttpsEnabled; }
            set
            {
                // Turning filtering on needs no confirmation; only turning it off asks, and the
                // value is unchanged if the user cancels.
                if (value)
                {
                    NetworkSettingsUI.IsFilterHttpsEnabled = true;
                }
                else
                {
                    var dialogResult = MessageBox.Show(Application.Current.MainWindow, Resources.NetworkSettingsFilterHttpsConfirmationDescription, Resources.NetworkSettingsFilterHttpsConfirmationTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                    if (dialogResult == MessageBoxResult.OK)
                    {
                        NetworkSettingsUI.IsFilterHttpsEnabled = false;
                    }
                }

                // Raised even after a cancel, so a bound control reads the getter again and
                // returns to the value that was kept.
                OnPropertyChanged("IsFilterHttpsEnabled");
            }
        }

        public bool IsWfpDriverEnabled
        {
            get
            {
                return NetworkSettingsUI.IsWfpDriverEnabled;
            }
            set
            {
                // Confirmation is asked on every set, whether turning the driver on or off, and
                // even when value equals the current setting.
                var dialogResult = MessageBox.Show(Application.Current.MainWindow, Resources.NetworkSettingsSwitchDriverConfirmationDescription, Resources.NetworkSettingsSwitchDriverConfirmationTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (dialogResult == MessageBoxResult.OK)
                {
                    NetworkSettingsUI.IsWfpDriverEnabled = value;
                }

                // Raised whatever the answer, so a cancelled toggle snaps back in the view.
                OnPropertyChanged("IsWfpDriverEnabled");
            }
        }

        public bool IgnoreEvSslCertificates
        {
            get
            {
                return NetworkSettingsUI.IgnoreEvSslCertificates;
            }
            set
            {
                // Same confirm-then-write pattern as IsWfpDriverEnabled; cancelling leaves the
                // setting as it was.
                var dialogResult = MessageBox.Show(Application.Current.MainWindow, Resources.NetworkSettingsIgnoreEvConfirmationDescription, Resources.NetworkSettingsIgnoreEvConfirmationTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (dialogResult == MessageBoxResult.OK)
                {
                    NetworkSettingsUI.IgnoreEvSslCertificates = value;
                }

                OnPropertyChanged("IgnoreEvSslCertificates");
            }
        }

        public bool IsWfpDriverSupported
        {
            get
            {
                // Depends only on the Windows version, not on the current settings.
                return WindowsTools.IsWindows7OrNewer;
            }
        }
        #endregion
    }
    #endregion
}
