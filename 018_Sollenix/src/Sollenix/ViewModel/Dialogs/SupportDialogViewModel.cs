/*
 * Backs a support dialog in which the user fills in an email, a problem type, a message text and a
 * choice about diagnostic details. The send command shows a progress dialog that runs
 * SendSupportMessage, which passes those four values to the client support service. Whether
 * sending is allowed is recomputed from the fields on each read, and the Email and Message setters
 * raise change notices so bound controls pick up the new state. The cancel and close commands make
 * the same App.ShowInnerDialogView call with null.
 */
using System;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.Commons.Utils;
using ValidationUtils = SolleNix.Utils.Rules.ValidationUtils;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;

namespace Sollenix.ViewModel.Dialogs
{
    /// <summary>
    /// Support dialog view model
    /// </summary>
    public class SupportDialogViewModel : ViewModelBase
    {
        #region Private members, fields.

        /// <summary>
        /// Service that receives the collected fields when SendSupportMessage runs.
        /// </summary>
        readonly IClientSupportService _clientSupport;
        private ICommand _closeCommand;
        private ICommand _sendCommand;
        private string _message;
        private bool _includeDiagnosticDetails;
        private ICommand _cancelCommand;

        /// <summary>
        /// Three problem-type captions from the resources, in the order custom, bug report, feature
        /// request; the property exposes this same array instance.
        /// </summary>
        private readonly string[] _messageTemplates =
        {
            Resources.SupportDialogProblemTypeCustom,
            Resources.SupportDialogProblemTypeBugReport,
            Resources.SupportDialogProblemTypeFeatureRequest
        };
        private string _email;
        private string _problemType;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets command for sending message
        /// </summary>
        public ICommand SendCommand
        {
            get
            {
                // Created on first read and cached, so every later read returns the same command
                // object.
                return _sendCommand ?? (_sendCommand = new DelegateCommand(() => SendMessageWithProgress()));
            }
        }

        /// <summary>
        /// Gets a value indicating whether use can send message
        /// </summary>
        public bool IsSendMessageButtonActive
        {
            // All three strings must be non-empty and the email must pass
            // ValidationUtils.IsValidEmail; the && chain short-circuits, so IsValidEmail is only
            // reached once Email is known to be non-empty.
            get { return !String.IsNullOrEmpty(Email) && !String.IsNullOrEmpty(Message) && !String.IsNullOrEmpty(ProblemType) && ValidationUtils.IsValidEmail(Email); }
        }

        /// <summary>
        /// Gets command for closing dialog
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Lazily created and cached like SendCommand; it makes the same call as
                // CloseCommand.
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand(() =>
                {
                    App.ShowInnerDialogView(null, true);
                }));
            }
        }

        /// <summary>
        /// Gets or sets support email
        /// </summary>
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                // The second notice matters because IsSendMessageButtonActive has no setter of its
                // own, so a change to Email would otherwise not reach a bound send button.
                OnPropertyChanged("Email");
                OnPropertyChanged("IsSendMessageButtonActive");
            }
        }

        /// <summary>
        /// Shows progress dialog which sends support message
        /// </summary>
        private void SendMessageWithProgress()
        {
            // SendSupportMessage is handed over as a delegate, so the message is only sent once
            // the progress dialog runs it.
            ProgressDialogViewModel progressDialog = new ProgressDialogViewModel(new Func<object>(SendSupportMessage), this, null, 630, 435);
            progressDialog.Title = Resources.ProgressDialogSupport;
            progressDialog.ProgressText = Resources.ProgressDialogSendingMessage;
            progressDialog.SuccessText = Resources.ProgressDialogMessageSent;
            progressDialog.RepeatButtonText = Resources.ProgressDialogRetry;
            progressDialog.InvokeButtonText = Resources.ProgressDialogSendMessage;
            // Height and Width are set after construction, so these values are the ones left on
            // the progress dialog.
            progressDialog.Height = 500;
            progressDialog.Width = 650;
            // The progress dialog takes the place of this dialog through the same
            // App.ShowInnerDialogView call the close commands use.
            App.ShowInnerDialogView(progressDialog, true);
        }

        /// <summary>
        /// Send support message
        /// </summary>
        public Func<object> SendSupportMessage()
        {
            // Any exception from the service is logged and not rethrown, so the method returns
            // null whether or not sending succeeded.
            try
            {
                _clientSupport.SendSupportMessage(IncludeDiagnosticDetails, ProblemType, Message, Email);
            }
            catch (Exception ex)
            {
                Logger.Error("Error on send support message: {0}.", ex);
            }
            
            return null;
        }

        /// <summary>
        /// Gets or sets value indicating whether include diagnostic details to message
        /// </summary>
        public bool IncludeDiagnosticDetails
        {
            get { return _includeDiagnosticDetails; }
            set { _includeDiagnosticDetails = value; }
        }

        /// <summary>
        /// Gets or sets problem type
        /// </summary>
        public string ProblemType
        {
            get { return _problemType; }
            set { _problemType = value; }
        }

        /// <summary>
        /// Gets or sets message text
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                // Like the Email setter, this also notifies IsSendMessageButtonActive so the send
                // button's state follows the text.
                OnPropertyChanged("Message");
                OnPropertyChanged("IsSendMessageButtonActive");
            }
        }

        public string[] MessageTemplates
        {
            get { return _messageTemplates; }
        }
        #endregion

        #region Public overriden properties

        public override string DisplayName
        {
            get
            {
                return "SupportDialog";
            }
        }

        /// <summary>
        /// Close dialog command implementation
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new DelegateCommand(() => App.ShowInnerDialogView(null, true)));
            }
        }

        #endregion
    }
}
