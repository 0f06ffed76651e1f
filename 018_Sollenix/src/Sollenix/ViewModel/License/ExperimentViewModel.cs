/*
 * Drives a license dialog that offers an experimental trial: the user either activates it at once
 * or registers by email or by a social sign-in in the browser, and can switch to entering a key
 * instead. Email registration runs on a pool thread and calls the license service. Social
 * registration opens an authorization page, and its result comes back later as a hub message. Both
 * paths end in ApplyRegistrationResults, which either shows a mapped error or runs
 * SuccessActivation to reload the license, start protection and announce the new trial. Page flags
 * and a shared progress flag decide which part of the dialog is shown.
 */
namespace Sollenix.ViewModel.License
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Sollenix.Commons.Extensions;
    using Sollenix.Global.Localization;
    using Sollenix.Global.Model.Application;
    using Sollenix.Global.Model.Enums;
    using Sollenix.Global.Settings;
    using Sollenix.Properties;
    using Sollenix.UI.Command;
    using Sollenix.UI.Events;
    using Sollenix.UI.Model;
    using Sollenix.UI.Service;
    using SolleNix.Utils;
    using SolleNix.Utils.Commands;
    using SolleNix.Utils.Lang;
    using SolleNix.Utils.Logging;
    using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
    using SolleNix.Utils.Rules;
    using SolleNix.Utils.Threading;
    using SolleNix.Utils.UI.Wpf;
    using TinyMessenger;
    using Resources = Sollenix.UI.Properties.Resources;

    #endregion

    // ReSharper disable once ClassCanBeSealed.Global
    public class ExperimentViewModel : LicenseDialogViewModel
    {
        /// <summary>
        /// Authorization page address: {0} takes the auth host, {1} the redirect target the app
        /// handles, and {2} the lower-cased social network name.
        /// </summary>
        private const string AuthorizeUrlFormat = "{0}/oauth/authorize?client_id=CLIENT_ID_PLACEHOLDER&response_type=token&state=OAuth&scope=trust&redirect_uri={1}&social_provider={2}";

        /// <summary>
        /// Hub subscription for social sign-in results, kept so OnDispose can unsubscribe it.
        /// </summary>
        private readonly TinyMessageSubscriptionToken _token;

        /// <summary>
        /// Registration states that keep the dialog open and show a message; any state not listed
        /// here is treated as success by ApplyRegistrationResults.
        /// </summary>
        private readonly Dictionary<RegState, string> _errors = new Dictionary<RegState, string>
        {
            [RegState.UserInUse] = Resources.ShortTrialDialogEmailInUse,
            [RegState.WrongFormat] = Resources.ShortTrialDialogEmailInvalid
        };

        private readonly FormattedTextViewModel _privacyPolicyViewModel;

        /// <summary>
        /// Serializes the in-progress check in RegisterSocialCommandHandler when the command fires
        /// from more than one caller at once.
        /// </summary>
        private readonly object _registerSocialLock = new object();

        private ICommand _activateCommand;

        private ICommand _cancelCommand;

        private ICommand _haveKeyCommand;

        private bool _isInEnterCode;

        private bool _marketingConsent;

        private string _registerCodeError;

        private ICommand _registerSocialCommand;

        private ICommand _sendCommand;

        private string _email, _emailHeaderText, _emailActivateText;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExperimentViewModel(IClientLicenseService clientLicenseService, IClientProtectionService protectionService, ITinyMessengerHub hub)
            : base(clientLicenseService, protectionService, hub)
        {
            // The privacy text carries one action that opens the privacy link in the browser.
            this._privacyPolicyViewModel = new FormattedTextViewModel(Resources.ExperimentEmailPrivacyPolicyText, new[] { new TextActionMap(null, () => App.OpenBrowser(ForwardLinks.PrivacyExperimentDialogLink)) });
            // Social registration finishes outside this class, so its outcome arrives through this
            // subscription rather than as a return value.
            this._token = this.Hub.Subscribe<ClientRegisterUserOauthTokenMessage>(this.RegisterWithOauthToken);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RegisterWithOauthToken(ClientRegisterUserOauthTokenMessage message)
        {
            // Routes the social sign-in outcome through the same result handling as email
            // registration.
            this.ApplyRegistrationResults(message.RegState);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnDispose()
        {
            base.OnDispose();

            // Unsubscribing stops the hub from calling RegisterWithOauthToken on a disposed
            // dialog.
            if (this._token != null)
            {
                this.Hub.Unsubscribe<ClientRegisterUserOauthTokenMessage>(this._token);
            }
        }

        public override string DisplayName => "ExtendTrialDialog";

        /// <summary>
        /// Gets model which represents formatted text of privacy policy
        /// </summary>
        public FormattedTextViewModel PrivacyPolicyViewModel => this._privacyPolicyViewModel;

        /// <summary>
        /// Gets or sets the Email
        /// </summary>
        public string Email
        {
            get => this._email;
            set
            {
                // Skipping equal values avoids raising change events for Email and CanRegister
                // when nothing changed.
                if (value == this._email) return;
                this._email = value;
                this.OnPropertyChanged(nameof(this.Email));
                // CanRegister is computed from Email, so bindings to it (such as SendCommand's
                // enabled state) need this extra notification.
                this.OnPropertyChanged(nameof(this.CanRegister));
            }
        }


        public bool CanRegister => this.Email.IsValidEmail();

        /// <summary>
        /// Gets the experiment free trial text
        /// </summary>
        public string ExperimentFreeTrialTextFormat
        {
            get
            {
                // Picks the singular, dual or plural resource from the day count and current
                // language, then puts the same count into the chosen format.
                return string.Format(
                    DeclensionUtils.ChooseDeclensionForNumber(
                        LicenseInfo.ExperimentDaysToExpiration,
                        Localization.ApplicationLanguage,
                        new[]
                        {
                            Resources.ExperimentFreeTrialTextSingular,
                            Resources.ExperimentFreeTrialTextDual,
                            Resources.ExperimentFreeTrialTextPlural
                        }),
                    LicenseInfo.ExperimentDaysToExpiration);
            }
        }

        /// <summary>
        /// Gets command to activate
        /// </summary>
        public ICommand ActivateCommand => this._activateCommand ?? (this._activateCommand = new DelegateCommand(this.Activate));

        /// <summary>
        /// Gets command to cancel enter email
        /// </summary>
        public ICommand CancelCommand => this._cancelCommand ?? (this._cancelCommand = new DelegateCommand(this.CancelEnterEmail));

        /// <summary>
        /// Gets command to go to enter PromoCode page
        /// </summary>
        public ICommand HaveKeyCommand => this._haveKeyCommand ?? (this._haveKeyCommand = new DelegateCommand(this.GotToEnterPromoCode));

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GotToEnterPromoCode()
        {
            this.IsInEnterEmail = false;
            this.IsInEnterCode = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CancelEnterEmail()
        {
            // Returns the dialog to its first page; each setter that gets false also runs
            // CleanProps.
            this.IsInEnterCode = this.IsInEnterEmail = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Activate()
        {
            this.IsInEnterCode = false;

            // An explicit trial is activated at once without asking for an email.
            if (this.LicenseInfo.ExperimentType == "trial_explicit")
            {
                this.IsInProgressNow = true;
                this.ClientLicenseService.ActivateTrial();
                this.SuccessActivation();
                return;
            }

            // Instant and extended trials need an email first, so only the email page is opened;
            // any other type only leaves the code page.
            if (this.LicenseInfo.ExperimentType == "trial_instant" ||
                this.LicenseInfo.ExperimentType == "trial_extended")
            {
                this.IsInEnterEmail = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SuccessActivation()
        {
            Logger.Info("SuccessActivation: Start");
            // Reloads the license before protection starts, so protection runs against the newly
            // granted trial.
            this.ClientLicenseService.Reload();
            this.ClientProtectionService.Start();
            // Records that the trial dialog has been seen, in the application settings.
            Settings.Default.ExtendTrialSeen = true;

            // The trial message goes out on the hub three seconds after activation rather than at
            // once.
            ThreadingUtils.Delay(() =>
            {
                this.Hub.Publish(new ClientLicenseTrialExperimentMessage());
            }, TimeSpan.FromSeconds(3));
            Logger.Info("SuccessActivation: End");
        }

        /// <summary>
        /// Gets command to send registration info
        /// </summary>
        public ICommand RegisterSocialCommand => this._registerSocialCommand ??
                                                 (this._registerSocialCommand = new DelegateCommand<AuthSocialNetworkType>(this.RegisterSocialCommandHandler));

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RegisterSocialCommandHandler(AuthSocialNetworkType type)
        {
            lock (this._registerSocialLock)
            {
                // A registration already in progress makes repeated clicks do nothing; this
                // handler does not set the flag itself.
                if (this.IsInProgressNow)
                {
                    Logger.Verbose("Registration is still in progress");
                    return;
                }

                this.RegisterCodeError = null;

                // The browser opens on a pool thread, and any error there is only logged, so the
                // UI thread is not held up.
                FastThreadPool.SubmitTask(() =>
                {
                    var network = type.ToString().ToLower();

                    try
                    {
                        App.OpenBrowser(string.Format(AuthorizeUrlFormat, Urls.AuthUrl, "sollenix:oauth_register", network));
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Error on social auth {0}", ex);
                    }
                });
            }
        }

        /// <summary>
        /// Gets command to send registration info
        /// </summary>
        public ICommand SendCommand => this._sendCommand ?? (this._sendCommand = new DelegateCommand(this.Send, () => this.CanRegister));

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Send()
        {
            // The command's CanExecute already checks this, but Send still validates and shows the
            // invalid email message if it is called with a bad address.
            if (!this.CanRegister)
            {
                this.ApplyRegistrationResults(RegState.WrongFormat);
                return;
            }
            // Marks the dialog busy so social registration is refused until
            // ApplyRegistrationResults clears the flag.
            this.IsInProgressNow = true;
            this.RegisterCodeError = null;
            FastThreadPool.SubmitTask(() =>
            {
                // Starts as ServiceError so the finally block has a state to report even when
                // RegisterUser throws.
                RegState result = RegState.ServiceError;
                try
                {
                    // Sends the email, application id, marketing consent and language name to the
                    // license service on a pool thread.
                    result = this.ClientLicenseService.RegisterUser(new RegRequest(this.Email, this.LicenseInfo.ApplicationId, this.MarketingConsent, Localization.ApplicationLanguage.Name));
                }
                catch
                {
                    this.RegisterCodeError = Resources.ShortTrialDialogServiceError;
                    result = RegState.ServiceError;
                }
                finally
                {
                    // Runs whether or not the call succeeded, so the busy flag is always cleared.
                    this.ApplyRegistrationResults(result);
                }
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyRegistrationResults(RegState state)
        {
            // The busy flag is cleared on the UI thread because this method is also reached from
            // pool threads.
            WpfUtils.RunOnUiThread(() =>
            {
                this.IsInProgressNow = false;
            }, false, false, DispatcherPriority.Normal);

            // Mapped states show their message and leave the dialog open; every other state goes
            // on to activation.
            if (this._errors.TryGetValue(state, out var error))
            {
                this.RegisterCodeError = error;
            }
            else
            {
                this.SuccessActivation();
            }
        }

        public string RegisterCodeError
        {
            get => this._registerCodeError;

            set
            {
                // No equality check, so setting the same text again still raises the change event,
                // for example to re-show the same error.
                this._registerCodeError = value;
                this.OnPropertyChanged(nameof(this.RegisterCodeError));
            }
        }

        public string EmailHeaderText
        {
            // Chosen once on first read and cached, so a later change to ExperimentType does not
            // change the header.
            get { return this._emailHeaderText ?? (this._emailHeaderText = (this.LicenseInfo.ExperimentType == "trial_extended" ? Resources.ExtendTrialDialogHeader : Resources.ExperimentFreeTrialHeader)); }
        }

        public string EmailActivateText
        {
            // Cached on first read in the same way as EmailHeaderText.
            get { return this._emailActivateText ?? (this._emailActivateText = (this.LicenseInfo.ExperimentType == "trial_extended" ? Resources.ExtendTrialDialogButton : Resources.ExperimentActivateButton)); }
        }

        public bool MarketingConsent
        {
            get => this._marketingConsent;
            set
            {
                this._marketingConsent = value;
                // Consent is passed to the license service at once, as well as being kept here for
                // the registration request.
                this.ClientLicenseService.MarketingConsent = value;
                this.OnPropertyChanged(nameof(this.MarketingConsent));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Close()
        {
            this.IsInProgressNow = false;
            // An expired license must not close the dialog, so closing only returns to the first
            // page.
            if (this.IsLicenseExpired)
            {
                this.CancelEnterEmail();
                return;
            }

            base.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CleanProps()
        {
            // Resets the key entry fields and sets the activation type back to Email, so a page
            // opened again starts empty.
            this.Login = string.Empty;
            this.Password = string.Empty;
            this.ActivationType = ActivationType.Email;
            this.ActivationCodeError = null;
        }

        /// <summary>
        /// Gets or sets whether login page is opened
        /// </summary>
        public bool IsInEnterCode
        {
            get => this._isInEnterCode;
            private set
            {
                this._isInEnterCode = value;
                // Leaving the page clears what was typed there.
                if (!value) this.CleanProps();
                this.OnPropertyChanged(nameof(this.IsInEnterCode));
            }
        }


        /// <summary>
        /// Gets or sets whether email enter page is opened
        /// </summary>
        public bool IsInEnterEmail
        {
            get => this._isInEnterCode;
            private set
            {
                this._isInEnterCode = value;
                if (!value)
                {
                    this.CleanProps();
                }
                this.OnPropertyChanged(nameof(this.IsInEnterEmail));
            }
        }
    }
}
