/*
 * Shows the registration page, where the user enters an email address and a marketing-consent
 * choice. Register validates the address through ValidationUtils and, only when valid, stores both
 * values on SollenixBootstrap's OperationTracker before asking the Navigator for the next page.
 * The Next command moves on without registering, and a quiet run skips the page on show.
 */
using System;
using System.Windows.Input;
using Sollenix.Burn.Commons;
using Sollenix.Burn.Command;
using Sollenix.Burn.Models;
using Sollenix.Burn.Properties;

namespace Sollenix.Burn.ViewModels {
    class RegisterPageViewModel : ViewModelBase {
        private readonly Navigator m_Navigator;
        private string m_EmailAddress;
        private bool m_IsEmailInvalid;
        private bool m_AllowMarketingConsent;
        /// <summary>
        /// Created once on first read and then reused, unlike the Next and Cancel commands.
        /// </summary>
        private ICommand m_Register;

        public RegisterPageViewModel(Navigator navigator) {
            this.m_Navigator = navigator;
        }

        public override String DisplayName {
            get { return Resources.SlideRegistrationPageName; }
        }

        public ICommand RegisterCommand {
            get { return this.m_Register ?? (this.m_Register = new DelegateCommand(this.Register)); }
        }

        public ICommand Next {
            get { return new DelegateCommand(this.m_Navigator.Next); }
        }

        public ICommand Cancel {
            get { return new DelegateCommand(this.m_Navigator.Cancel); }
        }

        public String EmailAddress {
            get { return this.m_EmailAddress; }
            set {
                this.m_EmailAddress = value;
                OnPropertyChanged("EmailAddress");
            }
        }

        public bool AllowMarketingConsent
        {
            get {
                return this.m_AllowMarketingConsent;
            }
            set {
                this.m_AllowMarketingConsent = value;
                OnPropertyChanged("AllowMarketingConsent");
            }
        }

        /// <summary>
        /// Set by ValidateAddress on each register attempt, so the view can flag a bad address.
        /// </summary>
        public Boolean IsEmailInvalid {
            get { return this.m_IsEmailInvalid; }
            set {
                this.m_IsEmailInvalid = value;
                OnPropertyChanged("IsEmailInvalid");
            }
        }

        public override void OnShowView() {
            base.OnShowView();
            // In a quiet run the page passes straight on without asking for an email.
            if (StartupFlags.Quiet) {
                this.m_Navigator.Next();
                return;
            }
        }

        private void Register() {
            SollenixBootstrap.Instance.Logger.Message("Try to register user with email: {0} and AllowMarketingConsent flag {1}", EmailAddress, AllowMarketingConsent);
            this.ValidateAddress();
            // An invalid address keeps the user on this page; nothing is stored on the tracker.
            if (this.IsEmailInvalid) {
                return;
            }
            SollenixBootstrap.Instance.OperationTracker.UserEmail = this.EmailAddress;
            SollenixBootstrap.Instance.OperationTracker.AllowMarketingConsent = this.AllowMarketingConsent;
            this.m_Navigator.Next();
        }

        private void ValidateAddress() {
            this.IsEmailInvalid = !ValidationUtils.IsValidEmail(this.EmailAddress);
            SollenixBootstrap.Instance.Logger.Message("Email {0} is {1}", this.EmailAddress, this.IsEmailInvalid ? "invalid" : "valid");
        }
    }
}
