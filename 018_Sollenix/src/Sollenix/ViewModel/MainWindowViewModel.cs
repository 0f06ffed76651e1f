#region

using System;
using System.ComponentModel;
using Sollenix.Global.Settings;
using Sollenix.UI;
using Sollenix.CustomApplication;
using Sollenix.UI.Helpers;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using Sollenix.ViewModel.MainWindow;
using SolleNix.Utils.Commands;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Threading;
using Sollenix.Global.Model.License;
using SolleNix.Utils.Common;
using System.Windows.Input;
using Sollenix.UI.Properties;
using Sollenix.UI.Command;
using TinyMessenger;
using Sollenix.UI.Events;
using Sollenix.Ipc.Client;

#endregion

namespace Sollenix.ViewModel
{
    /// <summary>
    ///     Main window viewmodel.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        #region Fields

        private readonly IClientLicenseService _clientLicenseService;
        private readonly IClientProtectionService _protectionService;
        private readonly object _lockObject;
        private ViewModelBase _contentViewModel;
        private ICommand _disableProtectionCommand;
        private ICommand _enableProtectionCommand;
        private readonly SpecialBuildsHelper _specialBuildsHelper;
        private bool _isErrorOnConnect;
        private ICommand _goCheckUpdatesCommand;
        private bool _showMainMenu;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="MainWindowViewModel" /> class.
        ///     Creating an instance <see cref="MainWindowViewModel" />
        /// </summary>
        public MainWindowViewModel(ITinyMessengerHub messengerHub, IClientLicenseService clientLicenseService,
            IClientProtectionService protectionService)
        {
            _lockObject = new object();

            _clientLicenseService = clientLicenseService;
            _protectionService = protectionService;

            messengerHub.Subscribe<ClientConnectionErrorMessage>(OnClientConnectionError);
            messengerHub.Subscribe<ClientConnectionSuccessMessage>(OnClientConnectionSuccess);
            messengerHub.Subscribe<DisconnectedMessage>(OnDisconnected);
            // The helper takes the license service, so it is created after that field has been
            // assigned.
            _specialBuildsHelper = new SpecialBuildsHelper(_clientLicenseService);
            AddEventHandlers();
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets ContentViewModel.
        ///     Holder for current view model
        /// </summary>
        /// <value>
        ///     The content view model.
        /// </value>
        public ViewModelBase ContentViewModel
        {
            get
            {
                // Reads and swaps of the content share one lock, so a reader never sees a view
                // model that is half replaced.
                lock (_lockObject)
                {
                    return _contentViewModel;
                }
            }
            set
            {
                lock (_lockObject)
                {
                    // Reassigning the current instance must return here; otherwise the code below
                    // would dispose the view model that is still being shown.
                    if (_contentViewModel == value)
                    {
                        return;
                    }

                    // The previous content is kept so it is disposed only after the new one has
                    // been stored and announced.
                    var previousViewModel = _contentViewModel;

                    _contentViewModel = value;
                    OnPropertyChanged("ContentViewModel");

                    // The main menu is shown only while the summary view is the current content;
                    // any other view model, or null, hides it.
                    ShowMainMenu = value is SummaryViewModel;
                    if (previousViewModel != null)
                    {
                        // This view model owns its content. A replaced content view model is
                        // disposed here and must not be reused afterwards.
                        previousViewModel.Dispose();
                    }
                }
            }
        }

        /// <summary>
        ///     Gets or sets name to view model.
        /// </summary>
        /// <value>
        ///     The display name.
        /// </value>
        public override string DisplayName
        {
            get { return "MainWindow"; }
        }

        /// <summary>
        /// Gets a value indicating whether the version type should be shown.
        /// </summary>
        /// <value>
        ///     The version status.
        /// </value>
        public bool IsShowVersionType
        {
            get
            {            
                return true;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether show main menu.
        /// </summary>
        /// <value>
        ///     <c>true</c> if [show main menu]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowMainMenu
        {
            get { return _showMainMenu; }
            set
            {
                _showMainMenu = value;
                OnPropertyChanged("ShowMainMenu");
            }
        }

        /// <summary>
        ///     Gets a value indicating whether AffilateId if available.
        /// </summary>
        /// <value>
        ///     <c>true</c> if AffilateId should show; otherwise, <c>false</c>.
        /// </value>
        public bool IsAffiliatedVersion
        {
            get
            {
                // IsShowVersionType is checked first, and while it is true the partner details
                // stay hidden.
                if (IsShowVersionType) return false;

                // Builds whose short version contains "rc", in any letter case, never show partner
                // details.
                if (CustomApplication.AppProperties.ProductShortVersion.ContainsIgnoreCase("rc")) return false;

                // A null or empty text from the helper means this is not a partner build.
                if (string.IsNullOrEmpty(AffiliatedVersionText)) return false;

                return true;
            }
        }

        /// <summary>
        ///     Gets the affiliated version status.
        /// </summary>
        /// <value>
        ///     The affiliated version status.
        /// </value>
        public string AffiliatedVersionText
        {
            // This value is computed on every read, so bindings see a new value only when a change
            // notification is raised for it.
            get { return _specialBuildsHelper.GetAffiliatedVersionStatusByAid(); }
        }

        /// <summary>
        ///     Gets the affiliated version link.
        /// </summary>
        /// <value>
        ///     The affiliated version link.
        /// </value>
        public string AffiliatedVersionLink
        {
            get { return _specialBuildsHelper.GetAffiliatedVersionLinkByAid(); }
        }

        /// <summary>
        ///     Gets the link for version type tooltip message.
        /// </summary>
        /// <value>
        ///     Link from ForwardLinks.
        /// </value>
        public string VersionTypeUrl
        {
            get { return ForwardLinks.VersionTypeMainWindowLink; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is error on connect.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is error on connect; otherwise, <c>false</c>.
        /// </value>
        public bool IsErrorOnConnect
        {
            get { return _isErrorOnConnect; }
            set
            {
                _isErrorOnConnect = value;
                OnPropertyChanged("IsErrorOnConnect");
            }
        }

        /// <summary>
        ///     Gets the value from LicenseInfo.Status which indicated if we should show the license warning.
        /// </summary>
        /// <value>
        ///     The license status.
        /// </value>
        public bool IsLicenseExpired
        {
            get
            {
                var licenseInfoUI = _clientLicenseService.LicenseInfo;

                // Missing license info counts as expired, so the UI falls back to the blocked
                // state.
                if (licenseInfoUI == null)
                {
                    Logger.Error("LicenseInfoUI is null, thus we treat it as expired");

                    return true;
                }

                return LicenseHelper.IsLicenseBlocked(licenseInfoUI.Status);
            }
        }

        /// <summary>
        ///     Gets a value indicating whether IsServiceConnected.
        /// </summary>
        public bool IsServiceAvailable {
            get
            {
                // Nothing is cached here; every read asks the locator directly.
                return ClientServiceLocator.IsConnected;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Releases the event subscriptions.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            // This detaches from both services so that a disposed view model no longer handles
            // their events.
            RemoveEventHandlers();
        }

        /// <summary>
        ///     Hanlder for LicenseInfo instance changed
        /// </summary>
        /// <param name="o">
        ///     The object which invokes a event
        /// </param>
        /// <param name="e">
        ///     The property changed event args
        /// </param>
        private void OnLicenseInfoChanged(object o, PropertyChangedEventArgs e)
        {
            // Every license property change raises all four dependent names, whatever
            // e.PropertyName holds.
            OnPropertyChanged("DaysBeforeLicenseExpires");
            OnPropertyChanged("NeedShowLicenseWarningHeader");
            OnPropertyChanged("PurchaseText");
            OnPropertyChanged("IsLicenseExpired");
        }

        /// <summary>
        ///     Gets a string which shows the type of current version
        /// </summary>
        /// <value>
        ///     The version status.
        /// </value>
        public string VersionTypeText
        {
            get
            {
                var updateChanel = Sollenix.Global.Model.Enums.UpdateChannel.Release;
                // The text always comes from the Release channel, in upper case.
                return updateChanel.ToString().ToUpperCase();
            }
        }

        /// <summary>
        ///     Handle event when main app cant connect to service
        /// </summary>
        private void OnClientConnectionError(ClientConnectionErrorMessage msg)
        {
            IsErrorOnConnect = true;
        }


        /// <summary>
        ///     Handle event when service is disconnected
        /// </summary>
        private void OnDisconnected(DisconnectedMessage msg)
        {
            // IsServiceAvailable reads ClientServiceLocator.IsConnected live, so raising the
            // notification is enough to refresh it.
            OnPropertyChanged("IsServiceAvailable");
        }

        /// <summary>
        ///     Handle event when main app connected to service
        /// </summary>
        private void OnClientConnectionSuccess(ClientConnectionSuccessMessage msg)
        {
            // This clears the flag that OnClientConnectionError sets.
            IsErrorOnConnect = false;

            // The partner details depend on the service connection, so they are announced again on
            // each successful connect.
            OnPropertyChanged("AffiliatedVersionLink");
            OnPropertyChanged("AffiliatedVersionText");
            OnPropertyChanged("IsAffiliatedVersion");
        }

        /// <summary>
        ///     Gets DaysBeforeLicenseExpires.
        /// </summary>
        /// <value>
        ///     The days before license expires.
        /// </value>
        public int DaysBeforeLicenseExpires
        {
            get
            {
                // The expiration date is compared with local time from DateTime.Now.
                var appTime = _clientLicenseService.LicenseInfo.ExpirationDate - DateTime.Now;
                // Math.Round rounds to the nearest whole day and sends halves to the even number:
                // 2.5 gives 2 and 3.5 gives 4. Less than half a day past expiry, such as -0.4,
                // still gives 0.
                return (int)Math.Round(appTime.TotalDays);
            }
        }

        /// <summary>
        ///     Gets the text on the purchase button
        /// </summary>
        public string PurchaseText
        {
            get { return Resources.MainWindowPurchase; }
        }

        /// <summary>
        ///     Gets the command which helps to check updates
        /// </summary>
        public ICommand CheckUpdatesCommand
        {
            get
            {
                // The command is created on first read and then cached, so every binding gets the
                // same instance.
                return _goCheckUpdatesCommand ?? (_goCheckUpdatesCommand = new DelegateCommand(
                    () =>
                    {
                        App.CheckForUpdate();
                    }));
            }
        }

        /// <summary>
        ///     Gets the command which is responsible for disable protection by the user.
        /// </summary>
        public ICommand DisableProtectionCommand
        {
            get
            {
                return _disableProtectionCommand ?? (_disableProtectionCommand = new AsyncDelegateCommand(
                    () =>
                    {
                        _protectionService.Stop();

                        return null;
                    }));
            }
        }

        /// <summary>
        ///     Gets the command which is responsible for enable protection by the user.
        /// </summary>
        public ICommand EnableProtectionCommand
        {
            get
            {
                return _enableProtectionCommand ?? (_enableProtectionCommand = new AsyncDelegateCommand(
                    () =>
                    {
                        _protectionService.Start();

                        return null;
                    }));
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the license warning header should be shown.
        /// </summary>
        public bool NeedShowLicenseWarningHeader
        {
            // The warning shows when 0 to 10 days remain, both ends included. For example, 10.4
            // days rounds to 10 and shows the warning, 10.6 rounds to 11 and hides it, and a
            // negative count (already expired) hides it.
            get { return !(DaysBeforeLicenseExpires > 10) && DaysBeforeLicenseExpires >= 0; }
        }

        /// <summary>
        ///     One time execution convention for MainWindowViewModel
        /// </summary>
        private void AddEventHandlers()
        {
            // Every handler attached here must be detached with the same method in
            // RemoveEventHandlers.
            _clientLicenseService.PropertyChanged += OnLicenseInfoChanged;
            _protectionService.PropertyChanged += OnProtectionStateChanged;
        }

        /// <summary>
        ///     Unsubscribes from the services' property changes.
        /// </summary>
        private void RemoveEventHandlers()
        {
            _clientLicenseService.PropertyChanged -= OnLicenseInfoChanged;
            _protectionService.PropertyChanged -= OnProtectionStateChanged;
        }

        /// <summary>
        ///     Handles event when protection state changed
        /// </summary>
        /// <param name="sender">
        ///     The object which invokes a event
        /// </param>
        /// <param name="e">
        ///     The property changed event args
        /// </param>
        private void OnProtectionStateChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every protection-state change goes through ThrottleEvent under the fixed key
            // "ChangeServiceAvailable" with a 1000 ms window, so a burst of changes shares one
            // refresh path.
            ThrottleEvent.Throttle("ChangeServiceAvailable", ChangeServiceAvailable, TimeSpan.FromMilliseconds(1000));
        }

        /// <summary>
        ///     Protect duplicate events (new windows opening).
        /// </summary>
        private void ChangeServiceAvailable()
        {
            // The notification is raised only after a further 1000 ms delay, so the connection
            // state has time to settle before bindings read IsServiceAvailable.
            ThreadingUtils.Delay(() =>
            {
                {
                    OnPropertyChanged("IsServiceAvailable");
                }
            }, TimeSpan.FromMilliseconds(1000));
        }


        #endregion
    }
}
