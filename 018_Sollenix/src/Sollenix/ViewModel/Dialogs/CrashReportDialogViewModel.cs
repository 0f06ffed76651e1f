using System.Windows.Input;
using Sollenix.Commons.Threading;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Service;

namespace Sollenix.ViewModel.Dialogs
{
    /// <summary>
    /// View model for the crash report dialog.
    /// </summary>
    public class CrashReportDialogViewModel : DialogViewModel
    {
        #region Private fields

        /// <summary>
        /// Client crash report service.
        /// </summary>
        private readonly IClientCrashReportService _clientCrashReportService;

        /// <summary>
        /// The command to send the crash report.
        /// </summary>
        private ICommand _sendCommand;

        /// <summary>
        /// The command to cancel sending and exit the application.
        /// </summary>
        private ICommand _cancelCommand;

        /// <summary>
        /// Message (in .Net format of exception) from the user about exception.
        /// </summary>
        private string _message;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CrashReportDialogViewModel"/> class.
        /// </summary>
        /// <param name="parentViewModel">Parent view model.</param>
        /// <param name="dialogChain">Dialog chain.</param>
        /// <param name="clientCrashReportService">Crash report service.</param>
        public CrashReportDialogViewModel(IClientCrashReportService clientCrashReportService, ViewModelBase parentViewModel = null, DialogChain dialogChain = null)
            : base(parentViewModel, dialogChain)
        {
            _clientCrashReportService = clientCrashReportService;
        }

        #endregion


        #region Public properties

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public override string DisplayName
        {
            get { return "CrashReportDialog"; }
        }

        /// <summary>
        /// Gets the command to send the crash report.
        /// </summary>
        /// <value>The command.</value>
        public ICommand SendCommand
        {
            get
            {
                // Created once on first access, so every binding gets the same command instance.
                if (_sendCommand == null)
                {
                    _sendCommand = new DelegateCommand(
                        () =>
                        {
                            // Message is read when the pooled task runs, not when the command
                            // fires. The report is handed to FastThreadPool so the dialog can
                            // close without waiting for it to be handled.
                            FastThreadPool.SubmitTask(() => _clientCrashReportService.HandleCrashReport(true, Message));
                            Close();
                        });
                }
                return _sendCommand;
            }
        }

        /// <summary>
        /// Gets the command to exit the application.
        /// </summary>
        /// <value>The command.</value>
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(
                        () =>
                        {
                            // Declining still hands the report to the service, with false and no
                            // user text, so it is handled whichever button is pressed.
                            FastThreadPool.SubmitTask(() => _clientCrashReportService.HandleCrashReport(false, null));
                            Close();
                        });
                }
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Gets or sets message (in .Net format of exception) from the user about exception.
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                // Setting an equal value raises no PropertyChanged, so a binding writing back the
                // same text does not notify again.
                if (_message == value) return;
                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        #endregion
    }
}
