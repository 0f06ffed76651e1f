/*
 * Backs a support-request dialog in which the user picks a problem type, writes a message and
 * gives an email, and the send button becomes active only once all three are filled and the email
 * validates. Sending opens a progress dialog whose work checks internet availability and then
 * passes the diagnostics flag, problem type, message and email to the injected support service.
 * Failures are logged and rethrown to that dialog. The email falls back once to a stored user
 * preference, and the email and message setters raise the notifications that refresh the
 * send-button state.
 */
namespace Sollenix.ViewModel.Support
{
    using System;
    using System.Windows.Input;
    using SolleNix.Utils.UI.Wpf;
    using SolleNix.Utils.Rules;
    using Commons.Network;
    using Dialogs;
    using UI;
    using UI.Command;
    using UI.Service;
    using static UI.Properties.Resources;

    public class SupportViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Used only inside the progress dialog's work delegate built by Send.
        /// </summary>
        private readonly IClientSupportService supportService;

        /// <summary>
        /// May be null, in which case the progress dialog keeps its own close command.
        /// </summary>
        private readonly Action closeAction;

        private ICommand sendCommand;

        private string message;

        /// <summary>
        /// Defaults to true, so diagnostics are included unless the user turns them off.
        /// </summary>
        private bool includeDiagnosticDetails = true;

        private ICommand cancelCommand;

        private readonly string[] messageTemplates;

        private string email;

        private bool isEmailValid;

        /// <summary>
        /// Becomes true the first time the Email getter runs with an empty value, and the
        /// preference is never loaded again after that.
        /// </summary>
        private bool isEmailEdited;

        private string problemType;

        #endregion

        #region Constructor

        public SupportViewModel(IClientSupportService supportService, Action closeAction)
        {            
            this.supportService = supportService;
            this.closeAction = closeAction;
            this.messageTemplates = new[]
            {
                SupportDialogProblemTypeCustom,
                SupportDialogProblemTypeBugReport,
                SupportDialogProblemTypeFeatureRequest
            };

            // Starts true so that no invalid-email state shows before anything is entered.
            this.isEmailValid = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Sends message to our support     
        /// </summary>
        public ICommand SendCommand
        {
            get
            {
                return this.sendCommand ??
                       (this.sendCommand = new DelegateCommand(this.Send));
            }
        }

        /// <summary>
        /// Recomputed on each read, and the Message and IsEmailValid setters raise its change
        /// notification so bindings re-query it.
        /// </summary>
        public bool IsSendMessageButtonActive => this.IsSendMessageButtonActiveResult();

        private bool IsSendMessageButtonActiveResult()
        {
            // Revalidates the current Email rather than reading IsEmailValid, so this read can
            // also trigger the preference fallback in the Email getter.
            if (!this.IsEmailCorrect())
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.Message))
            {
                return false;
            }

            return !string.IsNullOrEmpty(this.ProblemType);
        }

        private bool IsEmailCorrect()
        {
            return this.ValidateEmail(this.Email);
        }

        private bool ValidateEmail(string value)
        {
            return ValidationUtils.IsValidEmail(value);
        }

        public ICommand CancelCommand => this.cancelCommand ??
                                         (this.cancelCommand = new DelegateCommand(this.Cancel));

        private void Cancel()
        {
            App.ShowInnerDialogView(null, true);
        }

        public string UserEmailForSupportFeedback => UserPreferences.UserEmailForSupportFeedback;

        public string Email
        {
            get
            {
                // Example: with email null and not yet edited, the getter sets the flag and copies
                // UserEmailForSupportFeedback, and later empty values are returned as they are.
                if (!this.isEmailEdited)
                {
                    if (!string.IsNullOrEmpty(this.email))
                    {
                        return this.email;
                    }

                    this.isEmailEdited = true;
                    this.email = this.UserEmailForSupportFeedback;
                }
                return this.email;
            }

            set
            {
                // Compares against the field, not the getter, so setting the same text skips
                // revalidation and a redundant notification.
                if (this.email == value)
                {
                    return;
                }
                // Also updates IsEmailValid, whose setter notifies IsSendMessageButtonActive.
                this.SetAndValidateEmail(value);
                this.OnPropertyChanged("Email");
            }
        }

        public bool IsEmailValid
        {
            get
            {
                return this.isEmailValid;
            }

            set
            {
                this.isEmailValid = value;
                this.OnPropertyChanged("IsEmailValid");
                this.OnPropertyChanged("IsSendMessageButtonActive");
            }
        }

        private void Send()
        {
            // The work delegate returns null when it succeeds, and any exception, including the
            // no-internet one thrown here, is logged and rethrown to the progress dialog.
            var dialog = new ProgressDialogViewModel(
                            () =>
                            {
                                try
                                {
                                    if (!InternetUtils.FullCheckInternetAvailability(true))
                                    {
                                        throw new InvalidOperationException(ProgressDialogSendingMessageFail);
                                    }

                                    this.supportService.SendSupportMessage(this.IncludeDiagnosticDetails, this.ProblemType, this.Message, this.Email);
                                }
                                catch (Exception ex)
                                {
                                    SolleNix.Utils.Logging.Logger.Error("Error on send support message: {0}.", ex);
                                    throw;
                                }

                                return null;
                            },
                            this,
                            null,
                            640,
                            548);

            dialog.Title = ProgressDialogSupport;
            dialog.ProgressText = ProgressDialogSendingMessage;
            dialog.SuccessText = ProgressDialogMessageSent;
            dialog.RepeatButtonText = ProgressDialogRetry;
            dialog.InvokeButtonText = ProgressDialogSendMessage;
            // On error the dialog calls CloseDialog, which clears the shown dialog through
            // ShowDialog(null).
            dialog.ErrorAction = this.CloseDialog;
            dialog.Height = 500;
            dialog.Width = 650;

            if (this.closeAction != null)
            {
                dialog.CloseCommand = new DelegateCommand(this.closeAction);
            }

            this.ShowDialog(dialog);
        }

        private void CloseDialog()
        {
            this.ShowDialog(null);
        }

        /// <summary>
        /// Raises no change notification and is read only when the message is sent.
        /// </summary>
        public bool IncludeDiagnosticDetails
        {
            get
            {
                return this.includeDiagnosticDetails;
            }

            set
            {
                this.includeDiagnosticDetails = value;
            }
        }

        /// <summary>
        /// A null or empty value keeps IsSendMessageButtonActive false.
        /// </summary>
        public string ProblemType
        {
            get
            {
                return this.problemType;
            }

            set
            {
                this.problemType = value;
            }
        }

        public string Message
        {
            get
            {
                return this.message;
            }

            set
            {
                this.message = value;
                this.OnPropertyChanged("Message");
                this.OnPropertyChanged("IsSendMessageButtonActive");
            }
        }

        /// <summary>
        /// Fixed at construction in the order custom, bug report, feature request.
        /// </summary>
        public string[] MessageTemplates => this.messageTemplates;

        #endregion

        #region Public methods

        /// <summary>
        /// Skips the Email setter's equality check and its Email notification, but still raises the
        /// IsEmailValid and send-button notifications.
        /// </summary>
        public void SetAndValidateEmail(string email)
        {
            this.email = email;
            this.IsEmailValid = this.ValidateEmail(email);
        }

        #endregion

        #region MVVM

        public override string DisplayName => "SupportDialog";

        #endregion
    }
}
