/*
 * Runs the last installer page. When the page is shown, it reads the result from the shared
 * operation tracker and builds the caption, text and error block from it. On Success or Reboot, it
 * queues the promo work and adds the app to autostart. Then, on a thread-pool thread, it either
 * asks for a reboot or opens a named pipe listener and waits before closing. The page ends through
 * FinishInstallation, which is reached from the Close command, the auto-close wait, a "close" pipe
 * message, or right away in quiet mode. On Error, the Send command hands the tracked exception and
 * the user's Message to the crash reporter on a background thread, and three flags show the
 * outcome.
 */
namespace Sollenix.Burn.ViewModels
{
    using System;
    using System.IO;
    using System.IO.Pipes;
    using System.Text;
    using System.Threading;
    using System.Windows.Input;
    using Command;
    using Commons;
    using Crash;
    using Models;
    using Properties;
    using Promo;

    internal class InstallResultViewModel : ViewModelBase
    {
        #region Constants

        /// <summary>
        /// Milliseconds AutoClose sleeps before closing, so 10000 keeps a finished page up for ten
        /// seconds.
        /// </summary>
        private const int WAIT_BEFORE_AUTOCLOSE_TIMEOUT = 10000;

        #endregion

        #region Fields

        private string m_Message;
        private readonly INavigatorCallbacks m_NavigatorCallbacks;
        private readonly CrashReporter m_CrashReporter;

        /// <summary>
        /// Crash report state, written by SendCrashReport and the background HandleException; each
        /// setter raises PropertyChanged.
        /// </summary>
        private bool m_IsCrashReportSending;
        private bool m_IsCrashReportSendingFailed;
        private bool m_IsCrashReportSent;

        #endregion

        #region Constructors

        public InstallResultViewModel(INavigatorCallbacks navigatorCallbacks, CrashReporter crashReporter)
        {
            this.m_NavigatorCallbacks = navigatorCallbacks;
            this.m_CrashReporter = crashReporter;
        }

        #endregion

        #region ViewModelBase overrides

        /// <inheritdocs />
        public override string DisplayName
        {
            get { return Resources.SlideLastStepName; }
        }

        /// <inheritdocs />
        public override void OnShowView()
        {
            base.OnShowView();

            // Post-install work runs before the quiet-mode check, so promo, autostart and finalize
            // are still scheduled when the page closes at once.
            this.CheckInstallationResult();
            if (this.IsAllowAutoFinish())
            {
                this.FinishInstallation();
                return;
            }
            // An empty name passes VerifyPropertyName and tells listeners every property may have
            // changed; Caption, Text and the block flag are computed from the tracker, not stored,
            // so this refreshes them all.
            this.OnPropertyChanged(string.Empty);
        }

        #endregion

        #region Bindings

        public ICommand Send
        {
            // Each get wraps the handler in a fresh command; no command state is kept between
            // reads.
            get { return new DelegateCommand(this.SendCrashReport); }
        }

        public ICommand Close
        {
            get { return new DelegateCommand(this.FinishInstallation); }
        }

        public ICommand OpenLogsFolder
        {
            get { return new DelegateCommand(this.ViewLogsFolder); }
        }

        public string Caption
        {
            get
            {
                // Cancelled gives the failure caption, Error the formatted ErrorInfo, Success and
                // Reboot the success caption, and any other value null.
                switch (SollenixBootstrap.Instance.OperationTracker.OperationResult)
                {
                    case OperationResult.Cancelled:
                        return Resources.InstallationResultCaptionFail;
                    case OperationResult.Error:
                        return this.ErrorInfo;
                    case OperationResult.Success:
                    case OperationResult.Reboot:
                        return Resources.InstallationResultCaptionSuccess;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// True when the tracker holds a non-empty installation message to show.
        /// </summary>
        public bool UseIgnorableErrorText
        {
            get { return !string.IsNullOrEmpty(this.IgnorableErrorText); }
        }

        public string IgnorableErrorText
        {
            get { return SollenixBootstrap.Instance.OperationTracker.GetInstallationMessage; }
        }

        /// <summary>
        /// Same cases as Caption, but on Error the text is the crash report prompt rather than the
        /// exit code.
        /// </summary>
        public string Text
        {
            get
            {
                switch (SollenixBootstrap.Instance.OperationTracker.OperationResult)
                {
                    case OperationResult.Cancelled:
                        return Resources.InstallationResultTextFail;
                    case OperationResult.Error:
                        return Resources.InstallationResultCrashReportText;
                    case OperationResult.Success:
                    case OperationResult.Reboot:
                        return Resources.InstallationResultTextSuccess;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The crash report block is shown only for Error results.
        /// </summary>
        public bool IsShowAdditionalBlock
        {
            get { return SollenixBootstrap.Instance.OperationTracker.OperationResult == OperationResult.Error; }
        }

        /// <summary>
        /// Formats the tracker's exit code into the resource string; for example, exit code 5
        /// becomes the format argument, while code 0 puts the literal "Unhandled Exception" there
        /// instead. A formatting failure is logged and yields an empty string.
        /// </summary>
        private string ErrorInfo
        {
            get
            {
                try
                {
                    if (SollenixBootstrap.Instance.OperationTracker.ExitCode != 0)
                    {
                        return string.Format(Resources.InstallationResultErrorMessageFormat, SollenixBootstrap.Instance.OperationTracker.ExitCode);
                    }

                    return string.Format(Resources.InstallationResultErrorMessageFormat, "Unhandled Exception");
                }
                catch (Exception e)
                {
                    SollenixBootstrap.Instance.Logger.Message("Error on try to format error info: {0}.", e);
                    return string.Empty;
                }
            }
        }

        public string Message
        {
            get { return this.m_Message; }
            set
            {
                // Equal values return early, so typing the same text raises no notification.
                if (this.m_Message == value)
                {
                    return;
                }
                this.m_Message = value;
                this.OnPropertyChanged("Message");
            }
        }

        /// <summary>
        /// Unlike Message and IsCrashReportSent, this setter notifies on every set, even when the
        /// value is unchanged.
        /// </summary>
        public bool IsCrashReportSending
        {
            get { return this.m_IsCrashReportSending; }
            set
            {
                this.m_IsCrashReportSending = value;
                this.OnPropertyChanged("IsCrashReportSending");
            }
        }

        public bool IsCrashReportSendingFailed
        {
            get { return this.m_IsCrashReportSendingFailed; }
            set
            {
                this.m_IsCrashReportSendingFailed = value;
                this.OnPropertyChanged("IsCrashReportSendingFailed");
            }
        }

        public bool IsCrashReportSent
        {
            get { return this.m_IsCrashReportSent; }
            set
            {
                if (this.m_IsCrashReportSent == value)
                {
                    return;
                }
                this.m_IsCrashReportSent = value;
                this.OnPropertyChanged("IsCrashReportSent");
            }
        }

        #endregion

        #region Hadlers

        private void SendCrashReport()
        {
            SollenixBootstrap.Instance.Logger.Message("Send the crash report.");

            // Repeated clicks are ignored while a report is in flight; the flag is cleared only at
            // the end of HandleException.
            if (this.IsCrashReportSending)
            {
                SollenixBootstrap.Instance.Logger.Message("The crash report is already sending");
                return;
            }

            this.IsCrashReportSending = true;
            // Sends the tracker's stored exception together with whatever text is currently in
            // Message.
            this.ScheduleHandleException(SollenixBootstrap.Instance.OperationTracker.OperationError, this.Message);
        }

        /// <summary>
        /// Schedule exception handling via the CrashReporter
        /// </summary>
        /// <param name="exception">The exception to be sent</param>
        /// <param name="message">The message to be sent</param>
        private void ScheduleHandleException(Exception exception, string message)
        {
            Action<Exception, string> action = this.HandleException;
            // Delegate BeginInvoke runs HandleException on a thread-pool thread so the UI stays
            // responsive; no callback is given, so the property setters raise PropertyChanged from
            // that thread.
            action.BeginInvoke(exception, message, null, null);
        }

        /// <summary>
        /// Handle exception via the CrashReporter
        /// </summary>
        /// <param name="exception">The exception to be sent</param>
        /// <param name="message">The message to be sent</param>
        private void HandleException(Exception exception, string message)
        {
            // Clears an earlier failure so a retry starts from a neutral state.
            this.IsCrashReportSendingFailed = false;
            // A null result leaves Sent unchanged and Failed false. True sets Sent. False clears
            // Sent and sets Failed.
            bool? result = this.m_CrashReporter.HandledException(exception, message);
            if (result != null)
            {
                if (result.Value)
                {
                    if (result == true)
                    {
                        this.IsCrashReportSent = true;
                    }
                }
                else
                {
                    this.IsCrashReportSent = false;
                    this.IsCrashReportSendingFailed = true;
                }
            }
            // Cleared once the reporter returns, which lets the Send command work again.
            this.IsCrashReportSending = false;
        }

        /// <summary>
        /// Common exit path for the Close command, auto-close, quiet mode and the pipe message.
        /// </summary>
        private void FinishInstallation()
        {
            SollenixBootstrap.Instance.Logger.Message("Finish install.");

            SollenixBootstrap.Instance.Logger.Message("Check for reboot.");

            // Reboot if needed
            if (SollenixBootstrap.Instance.OperationTracker.NeedRestart && SollenixBootstrap.Instance.OperationTracker.AskUserForReboot())
            {
                SollenixBootstrap.Instance.Logger.Message("Reboot required.");

                // AskUserForReboot runs only when NeedRestart is true, because && short-circuits.
                // CloseApp below is still reached after Reboot is called.
                WindowsTools.Reboot();
            }
            else
            {
                SollenixBootstrap.Instance.Logger.Message("Reboot not required.");
            }
            // Close app
            this.m_NavigatorCallbacks.CloseApp();
        }

        private void ViewLogsFolder()
        {
            // Opens Explorer on the current user's temp directory.
            System.Diagnostics.Process.Start("explorer.exe", Path.GetTempPath());
        }

        private void CheckInstallationResult()
        {
            OperationResult result = SollenixBootstrap.Instance.OperationTracker.OperationResult;
            SollenixBootstrap.Instance.Logger.Message("Check install result. Operation result is: {0}.", result);
            // Cancelled and Error results skip all post-install work.
            if (result == OperationResult.Success || result == OperationResult.Reboot)
            {
                // Try to apply promo
                this.ApplyPromo();

                // Add to autostart
                this.AddToAutostart();

                // Schedule installer finalize
                this.ScheduleFinalizeInstaller();
            }
        }

        private void ScheduleFinalizeInstaller()
        {
            // FinalizeInstaller runs off the UI thread because AutoClose blocks for the full
            // timeout.
            Action action = this.FinalizeInstaller;
            action.BeginInvoke(null, null);
        }

        private void FinalizeInstaller()
        {
            // A confirmed reboot returns before the pipe listener and auto-close start; a declined
            // prompt falls through to both.
            if (this.CheckForShowRebootDialog() && SollenixBootstrap.Instance.OperationTracker.AskUserForReboot())
            {
                SollenixBootstrap.Instance.Logger.Message("Reboot required.");
                WindowsTools.Reboot();
                return;
            }

            this.StartCommandListener();
            // Auto close
            this.AutoClose();
        }

        private void StartCommandListener()
        {
            try
            {
                // Listens on the pipe named "SollenixInstaller" with PipeConnected as the
                // connection callback; if creation fails, it is logged and auto-close still
                // follows.
                CommunicationUtils.OpenPipeServer("SollenixInstaller", this.PipeConnected, 100);
            }
            catch (Exception e)
            {
                SollenixBootstrap.Instance.Logger.Message("Error on pipe creation: {0}.", e);
            }
        }

        /// <summary>
        /// Gets a value indicating whether it is needed to show the reboot dialog
        /// </summary>
        /// <returns>true if it is needed to show dialog, otherwise false</returns>
        private bool CheckForShowRebootDialog()
        {
            try
            {
                // The checks run in order. A tracker restart request wins even in quiet mode.
                // Quiet mode then suppresses the driver-based prompt. Otherwise, a registered TDI
                // driver asks for it. Any exception counts as no reboot.
                if (SollenixBootstrap.Instance.OperationTracker.NeedRestart)
                {
                    SollenixBootstrap.Instance.Logger.Message("Need to restart due to the operation tracker's requirement");
                    return true;
                }

                if (StartupFlags.Quiet)
                {
                    SollenixBootstrap.Instance.Logger.Message("The quiet flag is enabled, no need to restart due to the TDI driver existence");
                    return false;
                }

                if (WorkaroundUtils.IsTdiDriverRegistered())
                {
                    SollenixBootstrap.Instance.Logger.Message("Sollenix TDI driver is already registered");
                    return true;
                }

                SollenixBootstrap.Instance.Logger.Message("Sollenix TDI driver isn't registered yet");
                return false;
            }
            catch (Exception e)
            {
                SollenixBootstrap.Instance.Logger.Message("Error on check is reboot required, error: {0}.", e);
            }
            return false;
        }

        private void AutoClose()
        {
            // Error results keep the page open so the user can send a crash report.
            if (SollenixBootstrap.Instance.OperationTracker.OperationResult == OperationResult.Error)
            {
                return;
            }

            // Blocks the background thread started by ScheduleFinalizeInstaller, not the UI
            // thread.
            Thread.Sleep(WAIT_BEFORE_AUTOCLOSE_TIMEOUT);

            // FinishInstallation therefore runs off the UI thread here.
            this.FinishInstallation();
        }

        private void ApplyPromo()
        {
            SollenixBootstrap.Instance.Logger.Message("Try to apply promo.");
            // Queued without waiting; nothing here observes whether the promo step succeeds.
            ThreadPool.QueueUserWorkItem(YandexPromoEngine.ApplyPromo);
        }

        private void AddToAutostart()
        {
            try
            {
                SollenixBootstrap.Instance.Logger.Message("Add to autostart.");
                // Autostart is skipped when a related bundle is detected or when the process runs
                // under the system account; any exception is logged and ignored.
                if (SollenixBootstrap.Instance.OperationTracker.IsRelatedBundleDetected)
                {
                    SollenixBootstrap.Instance.Logger.Message("Related bundle detected, so possible this is update operation, do nothing.");
                    return;
                }
                // ReSharper disable once InvertIf
                if (ProcessUtils.CheckIsCurrentProcessRunFromSystem())
                {
                    SollenixBootstrap.Instance.Logger.Message("Installer running from system account, do nothing.");
                    return;
                }
                WindowsTools.AddToAutostart();
            }
            catch (Exception e)
            {
                SollenixBootstrap.Instance.Logger.Message("Error on add to autostart: {0}.", e);
            }
        }

        private bool IsAllowAutoFinish()
        {
            // Only quiet mode finishes the page as soon as it is shown.
            return StartupFlags.Quiet;
        }

        private void PipeConnected(IAsyncResult asyncResult)
        {
            try
            {
                SollenixBootstrap.Instance.Logger.Message("Pipe connected");
                // The pipe server is expected as the async state; anything else is logged and
                // ignored.
                NamedPipeServerStream stream = asyncResult.AsyncState as NamedPipeServerStream;
                if (stream == null)
                {
                    SollenixBootstrap.Instance.Logger.Message("Cannot cast async state to pipe server.");
                    return;
                }

                // Completes the pending wait, reads the whole message, then disconnects the client
                // before decoding.
                stream.EndWaitForConnection(asyncResult);
                byte[] data = IoUtils.ReadToEnd(stream, -1L);
                stream.Disconnect();
                string message = Encoding.UTF8.GetString(data);
                SollenixBootstrap.Instance.Logger.Message("Pipe message is: {0}", message);
                // Only the exact UTF-8 text "close" finishes the installation; any other message
                // is logged and ignored.
                if (message == "close")
                {
                    SollenixBootstrap.Instance.Logger.Message("invoke Finish installation.");
                    this.FinishInstallation();
                }
            }
            catch (Exception e)
            {
                // Exceptions from the pipe callback are logged rather than propagated.
                SollenixBootstrap.Instance.Logger.Message("Error on pipe connected: {0}.", e);
            }
        }

        #endregion
    }
}
