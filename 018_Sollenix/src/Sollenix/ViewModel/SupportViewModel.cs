/*
 * A view model backs a tech-support form where the user picks a subject template, edits the
 * message, gives an email and can opt to attach diagnostics. Choosing a subject fills in that
 * template's text, but only while the message is empty or still exactly equal to one of the
 * templates. The lazily built send command checks the required fields and the message length
 * against the chosen template, then passes the data to the application controller. Success and
 * failure are reported to the user through balloons.
 */
using System;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.UI.Controllers;
using Sollenix.UI.Properties;

namespace Sollenix.ViewModel
{
    /// <summary>
    /// Support view model
    /// </summary>
    public class SupportViewModel : ViewModelBase
    {
        /// <summary>
        /// Serves twice: as the absolute minimum message length, and as how many characters a user
        /// must add beyond an unedited template.
        /// </summary>
        private const int MessageMinLength = 8;
        private ICommand _sendSupportMessageCommand;
        private SupportMessageTemplate _subject;
        private string _message;
        private string _email;
        private bool _isSendingDiagnosticsReport;
        private string _validationError;

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public override string DisplayName
        {
            get { return "Tech support"; }
        }

        /// <summary>
        /// Gets the message templates.
        /// </summary>
        /// <value>
        /// The message templates.
        /// </value>
        public SupportMessageTemplate[] MessageTemplates
        {
            get
            {
                // A new array of new template objects is built from resources on every read, so
                // two reads never return the same instances. Matching against templates therefore
                // has to compare strings, as IsTemplateMessage does.
                return new[]
                           {
                               new SupportMessageTemplate(Resources.SupportTemplate_RecoverLicenseSubject,
                                                          Resources.SupportTemplate_RecoverLicenseMessage),
                               new SupportMessageTemplate(Resources.SupportTemplate_SiteDisruptedSubject,
                                                          Resources.SupportTemplate_SiteDisruptedMessage),
                               new SupportMessageTemplate(Resources.SupportTemplate_WrongWorkSubject,
                                                          Resources.SupportTemplate_WrongWorkMessage),
                               new SupportMessageTemplate(Resources.SupportTemplate_PhishingSiteSubject,
                                                          Resources.SupportTemplate_PhishingSiteMessage),
                               new SupportMessageTemplate(Resources.SupportTemplate_SiteWithAdsSubject,
                                                          Resources.SupportTemplate_SiteWithAdsMessage),
                               new SupportMessageTemplate(Resources.SupportTemplate_WrongAlarm,
                                                          Resources.SupportTemplate_WrongAlarmMessage),
                               new SupportMessageTemplate(Resources.SupportTemplate_OtherSubject, string.Empty),

                           };
            }
        }

        /// <summary>
        /// Call from Activated method
        /// </summary>
        public override void Showed()
        {
            //Workaround. We should raise this event for recalculate height of DockableWindow control
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Gets/sets Message Subject
        /// </summary>
        public SupportMessageTemplate Subject
        {
            get
            {
                return _subject;
            }
            set
            {
                // SupportMessageTemplate does not override equality, so this is a reference
                // comparison; a template taken from a fresh MessageTemplates read counts as a
                // change.
                if (_subject == value)
                    return;

                _subject = value;

                // This keeps text the user has typed. For example, moving from one template to
                // another while the message still equals the first template's text replaces it,
                // but once the text is edited it is kept. Setting Subject to null leaves Message
                // unchanged.
                if (value != null && IsTemplateMessage(Message))
                {
                    // Goes through the Message setter so the view is notified of the new text.
                    Message = value.MessageTemplate;
                }

                OnPropertyChanged("Subject");
            }
        }

        /// <summary>
        /// Gets/sets Message Text
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    OnPropertyChanged("Message");
                }
            }
        }

        /// <summary>
        /// Gets/sets Email
        /// </summary>
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    OnPropertyChanged("Email");
                }
            }
        }

        /// <summary>
        /// SelectedIndex used for clear support form
        /// </summary>
        public int SelectedIndex
        {
            // Unlike the other properties, this auto-property raises no PropertyChanged.
            get; 
            set;
        }

        /// <summary>
        /// Need sending diagnostics log
        /// </summary>
        public bool IsSendingDiagnosticsReport
        {
            get
            {
                return _isSendingDiagnosticsReport;
            }
            set
            {
                if (_isSendingDiagnosticsReport != value)
                {
                    _isSendingDiagnosticsReport = value;
                    OnPropertyChanged("IsSendingDiagnosticsReport");
                }
            }
        }

        /// <summary>
        /// SendSupportMessage command
        /// </summary>
        public ICommand SendSupportMessageCommand
        {
            get
            {
                // Created on first access and cached, so every binding shares one command
                // instance.
                return _sendSupportMessageCommand 
                       ?? (_sendSupportMessageCommand = new AsyncDelegateCommand(
                           () =>
                           {
                               // A null result means nothing is sent; the completion handler below
                               // shows no balloon for null, so these early exits produce no
                               // message to the user.
                               if (string.IsNullOrEmpty(Email)                               
                                   || Subject == null)
                               {
                                   return null;
                               }
                               if (string.IsNullOrEmpty(Message))
                               {
                                   return null;
                               }

                               // Reads the template fields from the backing field; on failure
                               // ValidateMessage has already stored the text shown in the error
                               // balloon.
                               if (!ValidateMessage(_subject.Subject, _subject.MessageTemplate, Message))
                               {
                                   App.ShowErrorBalloon(Resources.SupportSend_ErrorCaption, _validationError, null);
                                   return null;
                               }

                               // Only the subject text of the template is sent, not the template
                               // object.
                               ServiceController.Instance.ApplicationController.SendSupportMessage(Subject.Subject, Email, Message, IsSendingDiagnosticsReport);

                               return true;
                           },
                           null,
                           e =>
                           {
                               // The value is the action's result, which is non-null only after
                               // SendSupportMessage has been called and true returned.
                               if (e != null)
                               {
                                   App.ShowInfoBalloon(Resources.SupportSend_SuccessCaption, string.Format(Resources.SupportSend_SuccessMessage, Email));
                               }
                           },
                           OnSendError));
            }
        }

        /// <summary>
        /// Trace for a template 50 characters long: 5 characters fails as too short, 30 passes (the
        /// template was cut down), 50 or 57 fails as an unchanged template, and 58 passes. For the
        /// Other subject the template is empty, so the rule reduces to "at least 8 characters".
        /// </summary>
        private bool ValidateMessage(string subject, string messageTemplate, string message)
        {
            if (IsMessageCheckSkipped(subject))
            {
                return true;
            }

            // Callers must pass a non-null message and template; the send command ensures the
            // message is not empty, and every built-in template string is non-null.
            var messageLength = message.Length;
            var minLength = messageTemplate.Length + MessageMinLength;

            if (messageLength < MessageMinLength)
            {
                _validationError = Resources.SupportSend_TooShortMessage;
                return false;
            }

            // Only lengths are compared, not content: any text shorter than the template passes,
            // even if it repeats part of the template.
            if (messageLength < messageTemplate.Length)
            {
                return true;
            }

            if (messageLength >= minLength)
            {
                return true;
            }

            _validationError = Resources.SupportSend_TemplateMessage;
            return false;
        }

        /// <summary>
        /// The phishing and ads subjects skip all length checks; the match is on the resource
        /// string, so changing those resources changes which subjects skip.
        /// </summary>
        private bool IsMessageCheckSkipped(string subject)
        {
            if (subject == Resources.SupportTemplate_PhishingSiteSubject)
            {
                return true;
            }

            return subject == Resources.SupportTemplate_SiteWithAdsSubject;
        }

        private static void OnSendError(Exception e)
        {
            // The exception is handed to the balloon together with a fixed caption and message.
            App.ShowErrorBalloon(Resources.SupportSend_ErrorCaption, Resources.SupportSend_ErrorMessage, e);
        }

        /// <summary>
        /// Tells whether the current message can be replaced when the subject changes: null or
        /// empty counts as a template, otherwise the text must equal some template exactly.
        /// </summary>
        private bool IsTemplateMessage(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return true;
            }

            // This rebuilds the template array from resources on each call.
            var ar = MessageTemplates;
            for (var i = 0; i < ar.Length; i++)
            {
                var messageTemplate = ar[i];
                if (messageTemplate.MessageTemplate == message)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Support message template. Helps user to write support message.
    /// </summary>
    public class SupportMessageTemplate
    {
        /// <summary>
        /// Creates support message template.
        /// </summary>
        /// <param name="subject">Message subject.</param>
        /// <param name="messageTemplate">Message template.</param>
        public SupportMessageTemplate(string subject, string messageTemplate)
        {
            // Values are stored as given with no checks; both properties remain settable
            // afterwards.
            Subject = subject;
            MessageTemplate = messageTemplate;
        }

        /// <summary>
        /// Message subject.
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Message template.
        /// </summary>
        public string MessageTemplate { get; set; }
    }
}
