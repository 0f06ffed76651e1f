/*
 * Drives a license dialog: it shows the current license from ClientLicenseService as text and
 * flags, and offers commands to activate by account credentials, confirmation code or key, to
 * start social sign-in in the browser, and to reset or refresh the license. Service calls run on
 * FastThreadPool, and each command checks and sets IsInProgressNow under lockObject first, so a
 * second click during work is ignored. After activation or a social sign-in message,
 * FinishCheckingLicenseStatus reloads both services and either picks an error from the lookup
 * tables or closes the dialog. Each PropertyChanged from the license service is forwarded as one
 * batch of notifications for every derived property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Network;
using SolleNix.Utils.Rules;
using SolleNix.Utils.Threading;
using SolleNix.Utils.UI.Wpf;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.License;
using SolleNix.Utils.Lang;
using Sollenix.Global.Settings;
using Sollenix.Helpers;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Converters;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using TinyMessenger;

namespace Sollenix.ViewModel.License
{
    /// <summary>
    /// Holds the user's input for three activation modes plus a busy flag and the current error,
    /// and reads all license data live from ClientLicenseService.
    /// </summary>
    public class LicenseDialogViewModel : DialogViewModel
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor; ClientLicenseService is dereferenced there, so it must not
        /// be null.
        /// </summary>
        protected readonly IClientLicenseService ClientLicenseService;
        protected readonly IClientProtectionService ClientProtectionService;

        /// <summary>
        /// Command fields are created on first read of their property and cached, so bindings
        /// always get the same instance.
        /// </summary>
        private ICommand resetLicenseCommand;
        private ICommand authSocialCommand;
        private ICommand enterKeyCommand;
        private ICommand checkLicenseStatusCommand;
        private ICommand refreshLicenseCommand;
        /// <summary>
        /// Busy flag that is tested and set under lockObject when a command starts, and cleared by
        /// the worker, the UI thread or FinishCheckingLicenseStatus.
        /// </summary>
        private bool isInProgressNow;
        private string waitText;

        /// <summary>
        /// Hub
        /// </summary>
        protected readonly ITinyMessengerHub Hub;

        /// <summary>
        /// Null means not yet read; the Login getter then falls back to the stored account email.
        /// </summary>
        private string login;
        private string code;
        private string password;
        private ActivationType activationType;
        private string buyButtonUrl;
        private FormattedTextViewModel activationCodeError;

        /// <summary>
        /// Messages used by getActivationError when a service call throws; ActivationType.Key has
        /// no entry, so a lookup for it yields null.
        /// </summary>
        private readonly Dictionary<ActivationType, FormattedTextViewModel> activationErrors =
            new Dictionary<ActivationType, FormattedTextViewModel>
                {
                    { ActivationType.Account, new FormattedTextViewModel(Resources.LicenseDialogInvalidCredentials) },
                    { ActivationType.Code, new FormattedTextViewModel(Resources.LicenseDialogInvalidCode) }
                };

        /// <summary>
        /// Messages keyed by license status; each TextActionMap ties a named link in the resource
        /// text ("link", "resetLink") to an action run when it is clicked.
        /// </summary>
        private readonly Dictionary<LicenseStatus, FormattedTextViewModel> licenseErrors
            = new Dictionary<LicenseStatus, FormattedTextViewModel>
                {
                    { LicenseStatus.Blocked, new FormattedTextViewModel(Resources.NotValidLicenseError) },
                    { LicenseStatus.EnterLicenseBlockedKeyError, new FormattedTextViewModel(Resources.EnterLicenseBlockedKeyError) },
                    {
                        LicenseStatus.EnterLicenseExpiredKey,
                        new FormattedTextViewModel(
                            Resources.EnterLicenseExpiredKey, new[]
                                {
                                    new TextActionMap(@"link",
                                        () => App.OpenBrowser(ForwardLinks.PurchaseLicenseDialogLink))
                                })
                    },
                    {
                        LicenseStatus.EnterLicenseDevicesMaxed,
                        new FormattedTextViewModel(
                            Resources.EnterLicenseDevicesMaxed,
                            new[]
                                {
                                    new TextActionMap(@"link",
                                        () => App.OpenBrowser(ForwardLinks.LoginLicenseDialogLink)),
                                    new TextActionMap("resetLink",
                                        () => App.OpenBrowser(ForwardLinks.PurchaseLicenseDialogLink))
                                })
                    },
                    {
                        LicenseStatus.EnterLicenseWrongKey,
                        new FormattedTextViewModel(Resources.EnterLicenseWrongKey, new[]
                            {
                                new TextActionMap(@"link", () =>
                                    {
                                        // The wrong-key link starts a license reset with false and
                                        // then brings the main window forward.
                                        App.StartResetLicense(false);
                                        App.ShowMainWindow();
                                    })
                            })
                    },
                };

        /// <summary>
        /// Only these non-success auth states have a message; ActivateLicense treats any other
        /// non-success state in Account mode as a request for a confirmation code.
        /// </summary>
        private readonly Dictionary<AuthState, FormattedTextViewModel> authErrors =
            new Dictionary<AuthState, FormattedTextViewModel>
                {
                    { AuthState.Error, new FormattedTextViewModel(Resources.NotValidLicenseError) },
                    { AuthState.Blocked, new FormattedTextViewModel(Resources.LicenseDialogAccountIsBlocked) }
                };

        /// <summary>
        /// Seeded in the constructor from the current application key.
        /// </summary>
        private string key;
        private ICommand<ActivationType> onActivationTypeChangedCommand;

        /// <summary>
        /// Format slots: {0} is the auth base URL, {1} the redirect URI, {2} the lower-cased
        /// provider name.
        /// </summary>
        protected const string TEMPLATE_SOCIAL_NETWORK_OAUTH_URL =
            @"{0}/oauth/authorize?client_id=YOUR_CLIENT_ID&response_type=token&state=OAuth&scope=trust&redirect_uri={1}&social_provider={2}";

        /// <summary>
        /// Serializes command start checks and FinishCheckingLicenseStatus so the busy test and set
        /// happen as one step.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Kept so OnDispose can remove the hub subscription.
        /// </summary>
        private readonly TinyMessageSubscriptionToken onAuthorizeUserOauthTokenMessegeConnect;
        #endregion

        #region Constructors

        /// <summary>
        /// Creates a top-level dialog with no parent view model and no dialog chain.
        /// </summary>
        public LicenseDialogViewModel(IClientLicenseService clientLicenseService, IClientProtectionService protectionService, ITinyMessengerHub hub) :
            this(null, null, clientLicenseService, protectionService, hub)
        {
        }

        private LicenseDialogViewModel(ViewModelBase parentViewModel, DialogChain dialogChain, IClientLicenseService clientLicenseService, IClientProtectionService protectionService, ITinyMessengerHub hub) :
            base(parentViewModel, dialogChain)
        {
            ClientLicenseService = clientLicenseService;
            ClientProtectionService = protectionService;
            Hub = hub;
            // Every license service change is forwarded through
            // ClientLicenseServicePropertyChanged until OnDispose detaches it.
            ClientLicenseService.PropertyChanged += ClientLicenseServicePropertyChanged;
            // Uses the Key setter, so Key and CanActivate notifications are raised when the key
            // differs from null.
            Key = ClientLicenseService.LicenseInfo.ApplicationKey;

            //Subscribe to the social sign-in event
            this.onAuthorizeUserOauthTokenMessegeConnect = Hub.Subscribe<ClientAuthorizeUserOauthTokenMessage>(this.OnAuthorizeUserOauthTokenMessege);
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Removes both subscriptions after base disposal so the service and hub stop calling into
        /// this instance.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            if (ClientLicenseService != null)
            {
                ClientLicenseService.PropertyChanged -= ClientLicenseServicePropertyChanged;
            }

            if (this.onAuthorizeUserOauthTokenMessegeConnect != null)
            {
                Hub.Unsubscribe<ClientAuthorizeUserOauthTokenMessage>(this.onAuthorizeUserOauthTokenMessegeConnect);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Written only by the BuyButtonText getter, so it holds the URL chosen the last time that
        /// text was read.
        /// </summary>
        public string BuyButtonUrl
        {
            get { return buyButtonUrl; }
            private set
            {
                buyButtonUrl = value;
                OnPropertyChanged("BuyButtonUrl");
            }
        }

        /// <summary>
        /// Handles social account authentication events.
        /// </summary>
        /// <param name="msg">Social network auth message.</param>
        private void OnAuthorizeUserOauthTokenMessege(ClientAuthorizeUserOauthTokenMessage msg)
        {
            // Passes the email through the Login setter, which also saves it to preferences when
            // it is a valid email.
            Login = msg.LicenseAccountEmail;

            // Reloads the license and closes the dialog or shows an error, on whatever thread the
            // hub delivers the message.
            FinishCheckingLicenseStatus();
        }
        /// <summary>
        /// Picks text and URL in order: beta, purchase, more than 3650 days left (upgrade),
        /// otherwise prolong. Example: not beta, not purchase, 100 days left, key "K1" gives the
        /// prolong text and the prolong link with "&amp;key=K1".
        /// </summary>
        public string BuyButtonText
        {
            get
            {
                if (LicenseInfo.LicenseType == LicenseType.Beta)
                {
                    BuyButtonUrl = ForwardLinks.PurchaseLicenseDialogBetaLink;
                    return Resources.LicenseDialogPurchaseLicenseButton;
                }

                if (LicenseHelper.IsPurchase(LicenseInfo.Status, LicenseInfo.ApplicationKey))
                {
                    BuyButtonUrl = ForwardLinks.PurchaseLicenseDialogLink;
                    return Resources.LicenseDialogPurchaseLicenseButton;
                }

                // Negative for a date in the past, so an expired date falls through to the prolong
                // branch.
                var period = LicenseInfo.ExpirationDate - DateTime.Now;
                if (period.TotalDays > 3650)
                {
                    BuyButtonUrl = string.Format("{0}&key={1}", ForwardLinks.LicenseUpgradeLicenseDialogLink, LicenseInfo.ApplicationKey);
                    return Resources.LicenseDialogUpgradeLicenseButton;
                }

                // With no key there is nothing to attach, so the plain purchase link is used while
                // the text stays the prolong label.
                BuyButtonUrl = IsKeyEmpty ? ForwardLinks.PurchaseLicenseDialogLink :
                    string.Format("{0}&key={1}", ForwardLinks.ProlongateLicenseDialogLink, LicenseInfo.ApplicationKey);
                return Resources.LicenseDialogProlongateLicenseButton;
            }
        }

        public ICommand CheckLicenseStatusCommand
        {
            get
            {
                // Runs ActivateLicense, which applies the current ActivationType.
                return checkLicenseStatusCommand ?? (checkLicenseStatusCommand = new DelegateCommand(ActivateLicense));
            }
        }

        public ICommand AuthSocialCommand
        {
            // Clears the error and shows the account wait text, then opens the OAuth page on a
            // pool thread. It does not set IsInProgressNow or wait for a result; the dialog
            // updates when a ClientAuthorizeUserOauthTokenMessage arrives.
            get { return authSocialCommand
                ?? (authSocialCommand = new SolleNix.Utils.Commands.DelegateCommand<AuthSocialNetworkType>(
                    socialNetworkType =>
                    {
                        lock (lockObject)
                        {
                            if (IsInProgressNow)
                                SolleNix.Utils.Logging.Logger.Verbose(@"Authorization is still in progress");
                            else
                            {
                                ActivationCodeError = null;
                                WaitText = Resources.LicenseDialogCheckingAccount;
                                FastThreadPool.SubmitTask(() =>
                                {
                                    try
                                    {
                                        // The provider name is the enum member name in lower case.
                                        var provider = socialNetworkType.ToString().ToLower();
                                        var url = string.Format(TEMPLATE_SOCIAL_NETWORK_OAUTH_URL, Urls.AuthUrl,
                                            "sollenix:oauth_authorize", provider);
                                        App.OpenBrowser(url);
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure to build the URL or open the browser is only
                                        // logged; the wait text stays as set.
                                        SolleNix.Utils.Logging.Logger.Error("Error on social auth {0}", ex);
                                    }
                                });
                            }
                        }
                    })); }
        }

        /// <summary>
        /// Re-enters a null key and reloads protection on a pool thread. Display properties refresh
        /// only through the service's own PropertyChanged events.
        /// </summary>
        public ICommand RefreshLicenseCommand
        {
            get { return refreshLicenseCommand
                ?? (refreshLicenseCommand = new DelegateCommand(
                    () =>
                    {
                        lock (lockObject)
                        {
                            if (IsInProgressNow)
                            {
                                return;
                            }

                            // Set before submitting so a repeat click during the work returns
                            // early.
                            IsInProgressNow = true;

                            FastThreadPool.SubmitTask(() =>
                                {
                                    ClientLicenseService.EnterLicenseKey(null);
                                    ClientProtectionService.Reload();
                                    // Cleared on the UI thread so the bound busy state changes
                                    // there.
                                    WpfUtils.RunOnUiThread(() => IsInProgressNow = false);
                                });
                        }
                    })); }
        }

        public ICommand EnterKeyCommand
        {
            get { return enterKeyCommand
                ?? (enterKeyCommand = new DelegateCommand(EnterKey)); }
        }

        /// <summary>
        /// Constant identifier for this dialog.
        /// </summary>
        public override string DisplayName { get { return "LicenseDialog"; } }

        public string LicenseHeadText
        {
            get { return LicenseHelperUI.GetLicenseText(LicenseInfo); }
        }

        /// <summary>
        /// Read fresh from the service on each access, so every derived property below reflects the
        /// latest reload.
        /// </summary>
        public LicenseInfoUI LicenseInfo
        {
            get { return ClientLicenseService.LicenseInfo; }
        }

        /// <summary>
        /// Lifetime licenses get the endless text; otherwise the short date goes into the
        /// expired-on or valid-until template, depending on whether the date has passed.
        /// </summary>
        public string LicenseInfoExpirationTimeText
        {
            get
            {
                string template;
                if (!IsLifetimeLicense)
                {
                    template = LicenseInfo.ExpirationDate < DateTime.Now
                        ? Resources.LicenseDialogExpiredOn : Resources.LicenseDialogValidUntil;
                }
                else
                {
                    return Resources.LicenseDialogEndlessLicense;
                }

                return string.Format(template, LicenseInfo.ExpirationDate.ToShortDateString());
            }
        }

        public string LicenseInfoExpirationLeftText
        {
            get
            {
                // Empty for lifetime licenses; otherwise the remaining span is formatted by
                // LocalizationUtils. A blocked license shows a zero span.
                return IsLifetimeLicense ?
                    string.Empty :
                    string.Format(Resources.LicenseValidCountDays, LocalizationUtils.FormatTime(LicenseExpiresFor, true));
            }
        }

        /// <summary>
        /// Rounds whole days left and is negative after expiry. Math.Round rounds halves to even,
        /// so 2.5 days gives 2 and 3.5 gives 4.
        /// </summary>
        public int DaysBeforeLicenseExpires
        {
            get
            {
                var timeLeft = LicenseInfo.ExpirationDate - DateTime.Now;
                return Convert.ToInt32(Math.Round(timeLeft.TotalDays));
            }
        }

        /// <summary>
        /// Decided by the blocked test on Status, not by the expiration date.
        /// </summary>
        public bool IsLicenseExpired
        {
            get { return LicenseHelper.IsLicenseBlocked(LicenseInfo.Status); }
        }

        /// <summary>
        /// Zero when blocked; otherwise the signed time to expiry, which is negative if the date
        /// has passed but the status is not blocked.
        /// </summary>
        public TimeSpan LicenseExpiresFor
        {
            get
            {
                if (IsLicenseExpired)
                {
                    return TimeSpan.Zero;
                }

                return LicenseInfo.ExpirationDate - DateTime.Now;
            }
        }

        /// <summary>
        /// True only with more than 3650 days left on a non-trial license; a blocked license has a
        /// zero span, so it is never lifetime.
        /// </summary>
        public bool IsLifetimeLicense
        {
            get
            {
                var timeLeft = LicenseExpiresFor;
                return timeLeft.TotalDays > 3650 && LicenseInfo.Status != LicenseStatus.Trial;
            }
        }

        /// <summary>
        /// True for under 12 days on a non-lifetime license, including zero and negative spans.
        /// Example: 11.5 days gives true; a blocked license, with a zero span, also gives true.
        /// </summary>
        public bool IsLicenseExpiring
        {
            get
            {
                var timeLeft = LicenseExpiresFor;

                if (IsLifetimeLicense)
                {
                    return false;
                }

                return timeLeft.TotalDays < 12;
            }
        }

        public virtual bool IsKeyEmpty
        {
            // Null and empty keys both count as empty.
            get { return string.IsNullOrEmpty(LicenseInfo.ApplicationKey); }
        }

        /// <summary>
        /// The view model use this method for checking is Service connected
        /// </summary>
        public virtual bool IsServiceConnected
        {
            get
            {
                // Reads a static locator; bindings see a new value only when
                // ClientLicenseServicePropertyChanged raises its name.
                return ClientServiceLocator.IsConnected;
            }
        }

        public bool IsKeyReadOnly
        {
            // The key can be edited unless a key exists and the status is Active.
            get { return !IsKeyEmpty && LicenseInfo.Status == LicenseStatus.Active; }
        }

        public string KeyHeaderText
        {
            get
            {
                // Shows a masked key through TextToHiddenConverter, or the no-key text when
                // IsKeyEmpty.
                return string.Format(Resources.LicenseDialogLicenseKey, IsKeyEmpty
                    ? Resources.LicenseDialogLicenseKeyNo
                    : TextToHiddenConverter.Convert(LicenseInfo.ApplicationKey));
            }
        }

        public string MaxComputerCountText
        {
            get
            {
                // Trial licenses show no device count.
                if (LicenseInfo.Status == LicenseStatus.Trial)
                {
                    return null;
                }

                // Picks the singular, dual or plural template for MaxComputersCount in the
                // application language, then puts the count into it.
                return string.Format(
                    DeclensionUtils.ChooseDeclensionForNumber(
                        LicenseInfo.MaxComputersCount,
                        Localization.ApplicationLanguage,
                        new[] { Resources.LicenseDialogDevicesSingular, Resources.LicenseDialogDevicesDual, Resources.LicenseDialogDevicesPlural }),
                    LicenseInfo.MaxComputersCount);
            }
        }

        public bool NeedShowRefreshButton
        {
            // Same test as IsKeyEmpty.
            get { return string.IsNullOrEmpty(LicenseInfo.ApplicationKey); }
        }

        public bool IsInProgressNow
        {
            get { return isInProgressNow; }
            // Raises the notification on every set, even when the value is unchanged.
            set
            {
                isInProgressNow = value;
                OnPropertyChanged("IsInProgressNow");
            }
        }

        /// <summary>
        /// Message shown while work is in progress; each command sets it for its own step.
        /// </summary>
        public string WaitText { get { return waitText; } set { waitText = value; this.OnPropertyChanged("WaitText"); } }

        /// <summary>
        /// Null means no error is shown; the FormattedTextViewModel carries both the text and its
        /// clickable links.
        /// </summary>
        public FormattedTextViewModel ActivationCodeError
        {
            get { return activationCodeError; }
            set
            {
                activationCodeError = value;
                OnPropertyChanged("ActivationCodeError");
            }
        }

        public string Key
        {
            get { return key; }
            // CanActivate is raised too because Key mode validity depends on the key.
            set
            {
                if (value != key)
                {
                    key = value;
                    OnPropertyChanged("Key");
                    OnPropertyChanged("CanActivate");
                }
            }
        }

        public string LicenseAccountEmail
        {
            get { return Sollenix.UI.UserPreferences.LicenseAccountEmail; }
            set
            {
                // Invalid values, including null, are dropped silently and the stored email stays
                // as it was.
                if (ValidationUtils.IsValidEmail(value))
                {
                    Sollenix.UI.UserPreferences.LicenseAccountEmail = value;
                }
            }
        }

        public string Login
        {
            // Caches the stored email on first read; if that is also null, the getter reads
            // preferences again next time.
            get { return login = login ?? LicenseAccountEmail; }
            set
            {
                if (value == login)
                {
                    return;
                }

                // The field takes any value, but preferences are updated only for valid emails.
                LicenseAccountEmail = value;

                login = value;
                OnPropertyChanged("Login");
                OnPropertyChanged("CanActivate");
            }
        }

        public string Code
        {
            get { return code; }
            set
            {
                if (value != code)
                {
                    code = value;
                    OnPropertyChanged("Code");
                    OnPropertyChanged("CanActivate");
                }
            }
        }

        public ActivationType ActivationType
        {
            get { return activationType; }
            set
            {
                if (value == activationType)
                {
                    return;
                }

                activationType = value;
                OnPropertyChanged("ActivationType");
                OnPropertyChanged("CanActivate");
                // Changing the mode drops the previous mode's error message.
                ActivationCodeError = null;
            }
        }

        public bool CanActivate
        {
            get
            {
                switch (ActivationType)
                {
                    case ActivationType.Account:
                        {
                            if (!ValidationUtils.IsValidEmail(Login))
                            {
                                return false;
                            }
                            return !string.IsNullOrEmpty(Password);
                        }
                    case ActivationType.Code:
                        {
                            return !string.IsNullOrEmpty(Code);
                        }
                    case ActivationType.Key:
                        return LicenseHelper.IsValidLicenseKey(Key);
                    default:
                        // Any other enum value can never activate.
                        return false;
                }
            }
        }

        public string Password
        {
            get { return password; }
            set
            {
                if (value == password)
                {
                    return;
                }

                // CanActivate is raised because Account and Code modes depend on the password.
                password = value;
                OnPropertyChanged("Password");
                OnPropertyChanged("CanActivate");
            }
        }

        public ICommand ResetLicenseCommand
        {
            // Needs internet. It resets the license, reloads the license, then protection, in that
            // order on a pool thread, and then refreshes notifications and clears the busy flag on
            // the UI thread.
            get { return resetLicenseCommand
                ?? (resetLicenseCommand = new DelegateCommand(
                    () =>
                    {
                        lock (lockObject)
                        {
                            if (IsInProgressNow)
                            {
                                return;
                            }

                            // Without internet nothing happens beyond a log line; the busy flag is
                            // never set and no error is shown.
                            if (!InternetUtils.CheckInternetAvailability())
                            {
                                Logger.Verbose(@"Unable to reset license, no internet is available");
                                return;
                            }

                            IsInProgressNow = true;

                            FastThreadPool.SubmitTask(() =>
                                {
                                    ClientLicenseService.ResetLicense();
                                    ClientLicenseService.Reload();
                                    ClientProtectionService.Reload();
                                    // The handler ignores its arguments, so nulls are enough to
                                    // raise all derived notifications.
                                    WpfUtils.RunOnUiThread(() => ClientLicenseServicePropertyChanged(null, null));
                                    WpfUtils.RunOnUiThread(() => IsInProgressNow = false);
                                });
                        }
                    })); }
        }

        public ICommand OnActivationTypeChangedCommand
        {
            // Sets ActivationType from the command parameter, which also clears the error and
            // raises CanActivate.
            get { return onActivationTypeChangedCommand
                ?? (onActivationTypeChangedCommand = new ICommand<ActivationType>(
                    activationType =>
                    {
                        ActivationType = activationType;
                    })); }
        }
        #endregion

        #region Methods
        protected virtual void EnterKey()
        {
            // Clears any old error before showing this view model as an inner dialog with true.
            ActivationCodeError = null;

            App.ShowInnerDialogView(this, true);
        }

        /// <summary>
        /// Results: Code with true gives the Code activation message; Account with true gives the
        /// Account message; Key in either case, and Account or Code with false, give the
        /// licenseErrors entry for the current Status. Missing entries yield null, so no error is
        /// shown.
        /// </summary>
        private FormattedTextViewModel getActivationError(bool returnLicenseError)
        {
            FormattedTextViewModel accountError;
            activationErrors.TryGetValue(ActivationType, out accountError);

            if (ActivationType == ActivationType.Code && returnLicenseError)
            {
                return accountError;
            }

            FormattedTextViewModel result;
            licenseErrors.TryGetValue(LicenseInfo.Status, out result);

            if (ActivationType != ActivationType.Account)
            {
                return result;
            }

            if (returnLicenseError)
            {
                return accountError;
            }

            return result;
        }

        /// <summary>
        /// Validates, marks busy and submits the work; the lock is released once the task is
        /// queued, so the worker runs without holding it.
        /// </summary>
        private void ActivateLicense()
        {
            lock (lockObject)
            {
                if (IsInProgressNow)
                {
                    return;
                }

                // The command is built from this method alone, so invalid input is filtered here.
                if (!CanActivate)
                {
                    return;
                }

                ActivationCodeError = null;

                // Account mode shows the account-checking text; Code and Key show the
                // license-checking text.
                if (ActivationType == ActivationType.Account)
                {
                    WaitText = Resources.LicenseDialogCheckingAccount;
                }
                else
                {
                    WaitText = Resources.LicenseDialogCheckingLicense;
                }

                IsInProgressNow = true;

                FastThreadPool.SubmitTask(() =>
                    {
                        try
                        {
                            // ActivationType is read when the worker runs, not when the task is
                            // queued.
                            switch (ActivationType)
                            {
                                case ActivationType.Account:
                                    {
                                        AuthState state =
                                            ClientLicenseService.EnterUserCredentials(new AuthRequest(Login, Password));

                                        // A non-success state with a mapped message shows it. Any
                                        // other non-success state switches the dialog to Code mode
                                        // so the user can enter a confirmation code.
                                        if (state != AuthState.Success)
                                        {
                                            FormattedTextViewModel authError;
                                            if (authErrors.TryGetValue(state, out authError))
                                            {
                                                ActivationCodeError = authError;
                                            }
                                            else
                                            {
                                                ActivationType = ActivationType.Code;
                                                ActivationCodeError = null;
                                            }

                                            return;
                                        }

                                        break;
                                    }
                                case ActivationType.Code:
                                    {
                                        // Sends login, password and code together; only mapped
                                        // error states stop here, so any other state goes on to
                                        // the final check.
                                        var authState = ClientLicenseService.EnterUserCredentials(new AuthRequest(Login, Password, Code));

                                        FormattedTextViewModel authError;
                                        if (authErrors.TryGetValue(authState, out authError))
                                        {
                                            ActivationCodeError = authError;
                                            return;
                                        }

                                        break;
                                    }
                                // Key mode has no state check; the outcome is judged from the
                                // reloaded license status.
                                case ActivationType.Key:
                                    ClientLicenseService.EnterLicenseKey(Key);
                                    break;
                            }

                            // Reached on Account success, on unmapped Code states and always in
                            // Key mode.
                            FinishCheckingLicenseStatus();
                        }
                        catch
                        {
                            // Any exception becomes the mode-specific message from
                            // getActivationError(true).
                            ActivationCodeError = getActivationError(true);
                        }
                        finally
                        {
                            // Runs after early returns and exceptions too, so the busy flag never
                            // stays set from this path.
                            IsInProgressNow = false;
                        }
                    });
            }
        }

        /// <summary>
        /// Also called from the hub handler, so the reload and the dialog outcome run under the
        /// same lock as command starts.
        /// </summary>
        protected void FinishCheckingLicenseStatus()
        {
            lock (lockObject)
            {
                // The license is reloaded before protection, and both before the status check, so
                // the decision uses fresh data.
                ClientLicenseService.Reload();
                ClientProtectionService.Reload();

                if (LicenseHelper.IsLicenseBlocked(ClientLicenseService.LicenseInfo.Status))
                {
                    // A blocked status keeps the dialog open with the licenseErrors entry for that
                    // status, or null if there is none.
                    ActivationCodeError = getActivationError(false);
                }
                else
                {
                    // A non-blocked status clears the error and closes the dialog, with the close
                    // marshalled to the UI thread.
                    ActivationCodeError = null;

                    // Closing opened license dialog
                    WpfUtils.RunOnUiThread(() => CloseCommand.Execute(null));
                }

                // Raised after the reload so bindings read the new LicenseInfo.
                ClientLicenseServicePropertyChanged(null, null);

                // Cleared here as well because the hub path reaches this method without
                // ActivateLicense's finally block.
                IsInProgressNow = false;
            }
        }

        /// <summary>
        /// Ignores sender and args and raises every derived property name; Login is included so the
        /// fallback to the stored email refreshes.
        /// </summary>
        private void ClientLicenseServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("LicenseHeadText");
            OnPropertyChanged("BuyButtonText");
            OnPropertyChanged("LicenseInfoExpirationTimeText");
            OnPropertyChanged("IsLicenseExpiring");
            OnPropertyChanged("IsLifetimeLicense");
            OnPropertyChanged("LicenseInfoExpirationLeftText");
            OnPropertyChanged("IsKeyEmpty");
            OnPropertyChanged("IsServiceConnected");
            OnPropertyChanged("LicenseInfo");
            OnPropertyChanged("KeyHeaderText");
            OnPropertyChanged("MaxComputerCountText");
            OnPropertyChanged("Login");
        }

        /// <summary>
        /// Clears entered input after closing. Login set to null goes to LicenseAccountEmail, which
        /// saves it only if ValidationUtils accepts it, and the next read falls back to the stored
        /// email.
        /// </summary>
        protected override void Close()
        {
            base.Close();

            Login = null;
            Password = null;
            Code = null;
            Key = null;
        }
        #endregion
    }
}
