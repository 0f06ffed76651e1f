using System.Collections.Generic;
using System.Windows.Input;
using Sollenix.Commons.Threading;
using Sollenix.Commons.Utils;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Model.Enums;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;

namespace Sollenix.ViewModel.License
{
    /// <summary>
    /// ViewModel for ExtendTrialDialogView.
    /// </summary>
    public class ExtendTrialDialogViewModel : DialogViewModel
    {
        #region Private fields

        private readonly IClientLicenseService _clientLicenseService;
        private ICommand _activateCommand;
        private ICommand _sendCommand;
        private string _email;
        private RegState _state;
        private bool _isInProgressNow;
        private string _registerCodeError;
        private string _headerText;
        private bool _canSendNews;

        // State to error message
        private readonly Dictionary<RegState, string> _stateToError = new Dictionary <RegState, string>
        {
            {RegState.EmailInUse, Resources.ShortTrialDialogEmailInUse},
            {RegState.EmailInvalid, Resources.ShortTrialDialogEmailInvalid}
        };

        #endregion

        #region Constructors
        
        public ExtendTrialDialogViewModel(
            IClientLicenseService clientLicenseService,
            ViewModelBase parentViewModel,
            DialogChain dialogChain) : 
            base(parentViewModel, dialogChain)
        {
            _clientLicenseService = clientLicenseService;

            State = RegState.Unknown;

            HeaderText = Resources.ExtendTrialDialogHeader;
        }

        #endregion
        
        #region ViewModelBase overrides

        public override string DisplayName
        {
            get { return @"ExtendTrialDialog"; }
        }
        
        #endregion

        #region Public properties
        
        /// <summary>
        /// Gets or sets email to register
        /// </summary>
        public string Email
        {
            get { return _email; }
            set
            {
                if (value == _email)
                    return;

                _email = value;
                OnPropertyChanged("Email");
                // CanRegister is derived from Email, so it must be raised too or the view keeps
                // the old value.
                OnPropertyChanged("CanRegister");
            }
        }

        /// <summary>
        /// Gets or sets registration result state
        /// </summary>
        public RegState State
        {
            get { return _state; }
            set
            {
                // Only a real change notifies. Setting the same state again raises no State
                // change.
                if (value == _state)
                    return;

                _state = value;
                OnPropertyChanged("State");
            }
        }

        /// <summary>
        /// Gets whether the email is valid to register
        /// </summary>
        public bool CanRegister
        {
            get
            {
                return ValidationUtils.IsValidEmail(Email);
            }
        }

        /// <summary>
        /// Gets or sets registration progress
        /// </summary>
        public bool IsInProgressNow
        {
            get { return _isInProgressNow; }
            set
            {
                // Notifies on every set, even when the value is unchanged.
                _isInProgressNow = value;
                OnPropertyChanged("IsInProgressNow");
            }
        }

        /// <summary>
        /// Gets license info
        /// </summary>
        public LicenseInfoUI LicenseInfo
        {
            get { return _clientLicenseService.LicenseInfo; }
        }

        /// <summary>
        /// Gets ICommand instance for activate command
        /// </summary>
        public ICommand ActivateCommand
        {
            // Created once on first access, so the same command instance is always returned.
            get { return _activateCommand ?? (_activateCommand = new DelegateCommand(Activate)); }
        }

        /// <summary>
        /// Closes the dialog and shows that the trial is extended
        /// </summary>
        private void Activate ()
        {
            // Close runs first, so the offer is already marked as seen when the extended-trial
            // view opens.
            Close();
            App.ShowTrialExtended();
        }

        /// <summary>
        /// Gets command that registers the email
        /// </summary>
        public ICommand SendCommand
        {
            get { return _sendCommand ?? (_sendCommand = new DelegateCommand(Register, CanRegisterTask)); }
        }

        /// <summary>
        /// Submits registration task to thread pool or reports an invalid email
        /// </summary>
        private void Register()
        {
            // An invalid address is reported at once with EmailInvalid, and the service is not
            // called.
            if (!CanRegister)
            {
                State = RegState.EmailInvalid;
                SetupResult();
                return;
            }

            // Clears the previous error first, because SetupResult only sets an error and never
            // clears one.
            RegisterCodeError = null;
            IsInProgressNow = true;
            FastThreadPool.SubmitTask(RegisterTask);
        }

        /// <summary>
        /// Processes the result of registration
        /// </summary>
        private void SetupResult()
        {
            IsInProgressNow = false;

            string errorMessage;

            // Only states in the map set an error and only Welcome changes the header. Any other
            // state leaves both as they are.
            if (_stateToError.TryGetValue(State, out errorMessage))
            {
                RegisterCodeError = errorMessage;
            }
            else if (State == RegState.Welcome)
            {
                HeaderText = Resources.ExtendTrialDialogHeaderDone;
            }
        }

        /// <summary>
        /// Gets or sets registration code error
        /// </summary>
        public string RegisterCodeError
        {
            get { return _registerCodeError; }
            set
            {
                _registerCodeError = value;
                OnPropertyChanged("RegisterCodeError");
            }
        }

        /// <summary>
        /// Gets or sets the header text.
        /// </summary>
        public string HeaderText
        {
            get { return _headerText; }
            set
            {
                _headerText = value;
                OnPropertyChanged("HeaderText");
            }
        }

        /// <summary>
        /// Gets or sets advertising checkbox value
        /// </summary>
        public bool CanSendNews
        {
            get { return _canSendNews; }
            set
            {
                _canSendNews = value;
                OnPropertyChanged("CanSendNews");
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Close window
        /// </summary>
        protected override void Close()
        {
            base.Close();
            // Set on every close, whether or not registration happened.
            Sollenix.Properties.Settings.Default.ExtendTrialSeen = true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Could the user click to Register button or not
        /// </summary>
        /// <returns>true if UI should enable the Register button, false otherwise</returns>
        private bool CanRegisterTask()
        {
            return CanRegister;
        }

        /// <summary>
        /// Registration method
        /// Calls Registration license service
        /// </summary>
        private void RegisterTask()
        {
            try
            {
                // Runs on a pool thread, so Email and CanSendNews are read as they are when the
                // task starts, and State is set off the UI thread.
                State = _clientLicenseService.RegisterUser(new RegRequest(Email, LicenseInfo.ApplicationId, CanSendNews, Localization.ApplicationLanguage.Name));
            }
            catch
            {
                // Unknown has no entry in _stateToError and is not Welcome, so SetupResult leaves
                // this service error in place.
                RegisterCodeError = Resources.ShortTrialDialogServiceError;
                State = RegState.Unknown;
            }
            finally
            {
                // Runs whether the call succeeded or threw, so the progress flag is always cleared
                // and the result applied on the UI thread.
                WpfUtils.RunOnUiThread(SetupResult, false, false);
            }
        }

        #endregion
    }
}
