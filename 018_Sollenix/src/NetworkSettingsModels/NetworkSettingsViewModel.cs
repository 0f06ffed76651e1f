/*
 * Backs the network page of the settings UI. It exposes the client settings service's network and
 * proxy models for binding and forwards several flags to them. It also supplies lazily built
 * commands that open inner dialogs for certificate reinstall, the proxy test, the HTTPS and EV
 * exclusion lists and browser settings. The constructor subscribes to the service's
 * PropertyChanged and OnDispose removes that handler, so the two must stay paired. Long-running
 * work is wrapped in ProgressDialogViewModel instances shown through App.ShowInnerDialogView.
 */
using System;
using System.Windows;
using System.Windows.Input;
using SolleNix.Utils.Wpf;
using Sollenix;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Dialogs;
using Sollenix.ViewModel.Dialogs.Wpf;

namespace NetworkSettingsModels
{
    using System.ComponentModel;
    using SolleNix.Utils.Windows;

    /// <summary>
    /// Network view model
    /// </summary>
    internal class NetworkSettingsViewModel : SettingsModelBase
    {
        #region Private Members

        /// <summary>
        /// ClientSettingsService instance
        /// </summary>
        private readonly IClientSettingsService clientSettingsService;

        /// <summary>
        /// NetworkSettingsUI instance
        /// </summary>
        private readonly NetworkSettingsUI networkSettings;

        /// <summary>
        /// ClientWindowsManagementService instance
        /// </summary>
        private readonly IClientWindowsManagementService clientWindowsManagementService;

        #region Commands's fields

        /// <summary>
        /// ManageHttpsExclusionCommand
        /// </summary>
        private ICommand manageHttpsExclusionCommand;

        /// <summary>
        /// ManageEvFilterAnywayExclusionCommand
        /// </summary>
        private ICommand manageEvFilterAnywayExclusionCommand;

        /// <summary>
        /// TestProxyCommand
        /// </summary>
        private ICommand testProxyCommand;

        /// <summary>
        /// ReinstallSslCertificateCommand
        /// </summary>
        private ICommand reinstallSslCertificateCommand;

        /// <summary>
        /// OpenBrowsersSettingsCommand
        /// </summary>
        private ICommand openBrowsersSettingsCommand;

        #endregion

        /// <summary>
        /// Proxy description view model
        /// </summary>
        private FormattedTextViewModel proxyDescriptionViewModel;

        /// <summary>
        /// Certificate installation instruction view model
        /// </summary>
        private FormattedTextViewModel manuallyInstallCertificateViewModel;

        #endregion

        #region Public properties

        #region Commands

        /// <summary>
        /// Reinstall SSL certificate command
        /// </summary>
        public ICommand ReinstallSslCertificateCommand
        {
            get
            {
                // The command is built on the first read of the property and cached in its field,
                // so every later read returns the same instance. The lambda body runs only when
                // the command executes.
                return reinstallSslCertificateCommand ?? (reinstallSslCertificateCommand = new DelegateCommand(() =>
                {
                    // The reinstall call sits inside a delegate handed to the dialog, so it runs
                    // when the dialog invokes that delegate, not when the command fires. The
                    // delegate returns null as its result.
                    var proccessDialogViewModel = new ProgressDialogViewModel(
                        () =>
                        {
                            clientSettingsService.ReinstallSslCertificate();
                            return null;
                        },
                        this,
                        null,
                        640,
                        548)
                    {
                        // Unlike the proxy test, no FailText is set here. SuccessAction calls
                        // ShowInnerDialogView with null once the work succeeds.
                        Title = Resources.NetworkSettingsReinstallCertificateProgressTitle,
                        InvokeButtonText = Resources.NetworkSettingsReinstallCertificateProgressButtonText,
                        ProgressText = Resources.NetworkSettingsReinstallCertificateProgressText,
                        SuccessText = Resources.NetworkSettingsReinstallCertificateProgressSuccessText,
                        SuccessAction = () => { App.ShowInnerDialogView(null, true); }
                    };

                    // Only the progress dialog is shown at this point; the certificate work itself
                    // has not started yet.
                    App.ShowInnerDialogView(proccessDialogViewModel, true);
                }));
            }
        }

        /// <summary>
        /// Manage Https exclusion list command
        /// </summary>
        public ICommand ManageHttpsExclusionCommand
        {
            get
            {
                return manageHttpsExclusionCommand ?? (manageHttpsExclusionCommand = new DelegateCommand(() =>
                {
                    // Each execution builds a fresh exclusion view model over the shared service,
                    // passing this view model and null, and shows it as an inner dialog.
                    var viewModel = new HttpsExclusionViewModel(this, null, clientSettingsService);
                    App.ShowInnerDialogView(viewModel, true);
                }));
            }
        }

        /// <summary>
        /// Manage EV filter anyway list command
        /// </summary>
        public ICommand ManageEvFilterAnywayExclusionCommand
        {
            get
            {
                return manageEvFilterAnywayExclusionCommand ?? (manageEvFilterAnywayExclusionCommand = new DelegateCommand(() =>
                {
                    // Mirrors the HTTPS exclusion command, but for the EV filter-anyway list, with
                    // a new view model built on every execution.
                    var viewModel = new EvFilterAnywayExclusionViewModel(this, null, clientSettingsService);
                    App.ShowInnerDialogView(viewModel, true);
                }));
            }
        }

        /// <summary>
        /// Test proxy command
        /// </summary>
        public ICommand TestProxyCommand
        {
            get
            {
                return testProxyCommand ?? (testProxyCommand = new DelegateCommand(() =>
                {
                    // With an empty or null host, or a port of 0, the command does nothing: no
                    // dialog and no message. For example, a host is set but port is 0, so
                    // execution returns silently. Values are read through NetworkSettingsUI, i.e.
                    // the service's current model.
                    if (!string.IsNullOrEmpty(NetworkSettingsUI.ProxySettings.ProxyHost) && NetworkSettingsUI.ProxySettings.ProxyPort != 0)
                    {
                        var proccessDialogViewModel = new ProgressDialogViewModel(
                            () =>
                            {
                                // A false check result is turned into an exception so the work
                                // delegate does not end normally as it does on success. On success
                                // it returns null like the reinstall path.
                                if (!clientSettingsService.CheckProxyConfiguration())
                                {
                                    throw new InvalidOperationException("Proxy configuration is not valid");
                                }
                                return null;
                            },
                            this,
                            null,
                            640,
                            548)
                        {
                            Title = Resources.NetworkSettingsProxyTitle,
                            InvokeButtonText = Resources.NetworkSettingsCheckProxy,
                            ProgressText = Resources.NetworkSettingsCheckingProxyConfig,
                            SuccessText = Resources.NetworkSettingsCheckingProxySuccess,
                            FailText = Resources.NetworkSettingsCheckingProxyError,
                            SuccessAction = () => { App.ShowInnerDialogView(null, true); }
                        };

                        // The proxy check is not run here; it starts only when the shown dialog
                        // invokes the delegate above.
                        App.ShowInnerDialogView(proccessDialogViewModel, true);
                    }
                }));
            }
        }

        /// <summary>
        /// Open browsers settings command
        /// </summary>
        public ICommand OpenBrowsersSettingsCommand
        {
            get
            {
                return openBrowsersSettingsCommand ?? (openBrowsersSettingsCommand = new DelegateCommand(() =>
                {
                    // The browser settings dialog is the only one here that also receives the
                    // windows management service.
                    App.ShowInnerDialogView(new ApplicationListDialogViewModel(this, null, clientSettingsService, clientWindowsManagementService), true);
                }));
            }
        }

        #endregion

        /// <summary>
        /// Proxy description view model
        /// </summary>
        public FormattedTextViewModel ProxyDescriptionViewModel
        {
            get
            {
                // Both formatted-text models are created on first read. Each maps its single
                // TextActionMap, with a null first argument, to OpenCertificateInstallUrl, so the
                // action in either text opens the same certificate install address.
                return proxyDescriptionViewModel
                    ?? (proxyDescriptionViewModel = new FormattedTextViewModel(
                        Resources.NetworkSettingsProxyHelp,
                        new[]
                        {
                            new TextActionMap(null, new Action(OpenCertificateInstallUrl))
                        }));
            }
        }

        /// <summary>
        /// Certificate installation instruction view model
        /// </summary>
        public FormattedTextViewModel ManuallyInstallCertificateViewModel
        {
            get
            {
                return manuallyInstallCertificateViewModel
                    ?? (manuallyInstallCertificateViewModel = new FormattedTextViewModel(
                        Resources.NetworkSettingsManuallyInstallCertificateText,
                        new[]
                        {
                            new TextActionMap(null, new Action(OpenCertificateInstallUrl))
                        }));
            }
        }

        /// <summary>
        /// Gets settings UI model
        /// </summary>
        public ProxySettingsUI ProxySettingsUI
        {
            get
            {
                // Read through the service on every access rather than cached, so after the change
                // notification below bindings see whatever model the service currently holds.
                return clientSettingsService.NetworkSettingsUI.ProxySettings;
            }
        }

        /// <summary>
        /// Gets settings UI model
        /// </summary>
        public NetworkSettingsUI NetworkSettingsUI
        {
            get
            {
                return clientSettingsService.NetworkSettingsUI;
            }
        }

        /// <summary>
        /// Gets settings tile
        /// </summary>
        public override string DisplayName
        {
            // A fixed key string, not localized text.
            get { return "SettingsNetwork"; }
        }

        /// <summary>
        /// Gets or sets flag indicates whether filtering of encrypted connections is enabled
        /// </summary>
        public bool IsFilterHttpsEnabled
        {
            get
            {
                return NetworkSettingsUI.IsFilterHttpsEnabled;
            }
            set
            {
                // Enabling applies at once; disabling needs the user to confirm in a modal box
                // owned by the main window.
                if (value)
                {
                    NetworkSettingsUI.IsFilterHttpsEnabled = true;
                }
                else
                {
                    var result = MessageBox.Show(
                        Application.Current.MainWindow,
                        Resources.NetworkSettingsFilterHttpsConfirmationDescription,
                        Resources.NetworkSettingsFilterHttpsConfirmationTitle,
                        MessageBoxButton.OKCancel,
                        MessageBoxImage.Exclamation);

                    // Any result other than OK, i.e. Cancel or closing the box, leaves the flag
                    // enabled.
                    if (result == MessageBoxResult.OK)
                    {
                        NetworkSettingsUI.IsFilterHttpsEnabled = false;
                    }
                }

                // Raised in every branch so a bound checkbox re-reads the getter. Example: the
                // user unticks the box and presses Cancel; the flag stays true and this
                // notification snaps the checkbox back to ticked.
                OnPropertyChanged("IsFilterHttpsEnabled");
            }
        }

        /// <summary>
        /// Gets or sets flag indicates that the windows filtering platform driver inspection should be enabled.
        /// </summary>
        public bool IsWfpDriverEnabled
        {
            get { return NetworkSettingsUI.IsWfpDriverEnabled; }
            set
            {
                // Passed straight through to the model; the notification lets bindings on this
                // view model refresh.
                NetworkSettingsUI.IsWfpDriverEnabled = value;
                OnPropertyChanged("IsWfpDriverEnabled");
            }
        }

        /// <summary>
        /// Gets or sets indicates whether we need to filter conenctions to extended validation sites
        /// </summary>
        public bool FilterEvCertificates
        {
            get { return NetworkSettingsUI.FilterEvCertificates; }
            set
            {
                // Same pass-through pattern as IsWfpDriverEnabled, with no confirmation step.
                NetworkSettingsUI.FilterEvCertificates = value;
                OnPropertyChanged("FilterEvCertificates");
            }
        }

        /// <summary>
        /// Gets a value indicating whether driver operation mode available
        /// </summary>
        /// <remarks>
        /// Due to Microsoft specifics https://technet.microsoft.com/en-us/library/dd772749(v=ws.10).aspx
        /// </remarks>
        public bool IsWfpDriverSupported
        {
            // True only when WindowsTools reports Windows 7 or newer; this view model does not
            // change it at runtime.
            get { return WindowsTools.IsWindows7OrNewer; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initialize new instance of <see cref="NetworkSettingsViewModel"/>
        /// </summary>
        /// <param name="clientSettingsService"><see cref="IClientSettingsService"/></param>
        /// <param name="clientWindowsManagementService"><see cref="IClientWindowsManagementService"/></param>
        public NetworkSettingsViewModel(IClientSettingsService clientSettingsService, IClientWindowsManagementService clientWindowsManagementService)
        {
            this.clientSettingsService = clientSettingsService;
            this.clientWindowsManagementService = clientWindowsManagementService;

            // Captured once at construction; within the shown code it is only used as a null check
            // in OpenCertificateInstallUrl. Later reads go through the service instead.
            networkSettings = clientSettingsService.NetworkSettingsUI;

            // The service's event holds a reference to this handler, which keeps this view model
            // reachable until OnDispose removes it.
            clientSettingsService.PropertyChanged += ClientSettingsServicePropertyChanged;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Cleaning handlers and flags
        /// </summary>
        protected override void OnDispose()
        {
            // Must match the subscription in the constructor; without it, service changes would
            // keep raising notifications on a disposed view model.
            clientSettingsService.PropertyChanged -= ClientSettingsServicePropertyChanged;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Opens the certificate installation page in the browser
        /// </summary>
        private void OpenCertificateInstallUrl()
        {
            // If the model was null at construction the action does nothing, even if the service
            // holds a model by now.
            if (networkSettings == null)
            {
                return;
            }

            // The URL is read from the service's current model at click time, not from the
            // captured field.
            var url = clientSettingsService.NetworkSettingsUI.CertificateInstallUrl;

            // An empty or missing URL means no browser is opened and no message is shown.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            App.OpenBrowser(url, null);
        }

        /// <summary>
        /// Client settings property changed event handler
        /// </summary>
        /// <param name="sender">Service</param>
        /// <param name="propertyChangedEventArgs">Property changed argument</param>
        private void ClientSettingsServicePropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Fires for any property change on the service, whatever its name. Only these two
            // properties are re-announced, so bindings to IsFilterHttpsEnabled and the other flags
            // are not refreshed by this handler.
            OnPropertyChanged("NetworkSettingsUI");
            OnPropertyChanged("ProxySettingsUI");
        }

        #endregion
    }
}
