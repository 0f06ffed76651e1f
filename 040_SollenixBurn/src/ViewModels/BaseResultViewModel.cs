/*
 * Drives the final result page of an install or uninstall: it turns the shared operation tracker's
 * result into a caption and text, sends crash reports, and decides how the application closes.
 * When the view is shown, a Success or Reboot result schedules finalization on a background
 * thread. That thread may ask for a reboot, then listens on a named pipe for a "close" message and
 * closes the page after 20 seconds unless the result is an error. Quiet runs close at once
 * instead. A marker file left by a custom action failure flags an MSI error, which overrides
 * non-error texts, keeps the error block visible and gives the crash report an MsiException when
 * no exception was tracked. Subclasses supply the work type and the caption and text maps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows.Input;

using SolleNix.Utils;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Wpf;
using SolleNix.Utils.Windows;
using SolleNix.Utils.IO;

using Sollenix.Burn.Command;
using Sollenix.Burn.Commons;
using Sollenix.Burn.Crash;
using Sollenix.Burn.Models;
using Sollenix.Burn.Properties;
using DelegateCommand = Sollenix.Burn.Command.DelegateCommand;

namespace Sollenix.Burn.ViewModels
{
    internal abstract class BaseResultViewModel : ViewModelBase
    {
        // Fields -----------------------------
        private string m_Message;

        /// <summary>
        /// Used only to close the application, from FinishInstallerWork and from FinalizeInstaller
        /// after a reboot has been started.
        /// </summary>
        private readonly INavigatorCallbacks m_NavigatorCallbacks;
        private readonly CrashReporter m_CrashReporter;

        /// <summary>
        /// Crash report state bound by the view: Sending blocks a second send while one is running,
        /// and Sent and SendingFailed record the last outcome.
        /// </summary>
        private bool m_IsCrashReportSending;
        private bool m_IsCrashReportSendingFailed;
        private bool m_IsCrashReportSent;

        /// <summary>
        /// Built lazily on the first read of Caption and Text and then kept, so values such as
        /// ErrorInfo are fixed at that moment.
        /// </summary>
        private Dictionary<OperationResult, string> m_OperationCaptions;
        private Dictionary<OperationResult, string> m_OperationTexts;

        /// <summary>
        /// Set when the MSI marker file exists at the time the view is shown; read by Text,
        /// IsShowAdditionalBlock, AutoClose and HandleException.
        /// </summary>
        private bool m_HasMsiError;

        private FormattedTextViewModel m_PrivacyPolicyViewModel;
        /// <summary>
        /// AutoClose blocks its background thread for this long before closing.
        /// </summary>
        private const int WAIT_BEFORE_AUTOCLOSE_TIMEOUT = 20 * 1000; // 20s


        // Abstract properties ------------------
        protected abstract InstallerWorkType WorkType { get; }

        // Methods ------------------------------
        protected abstract Dictionary<OperationResult, string> CreateOperationCaptions();
        protected abstract Dictionary<OperationResult, string> CreateOperationTexts();

        protected BaseResultViewModel(INavigatorCallbacks navigatorCallbacks, CrashReporter crashReporter)
        {
            m_NavigatorCallbacks = navigatorCallbacks;
            m_CrashReporter = crashReporter;
        }

        // Properties
        private FormattedTextViewModel m_IgnorableErrorViewModel;
        /// <summary>
        /// Created once on first read; its action opens the error tips page for the current exit
        /// code.
        /// </summary>
        public FormattedTextViewModel IgnorableErrorViewModel
        {
            get
            {
                return
                    m_IgnorableErrorViewModel
                    ?? (m_IgnorableErrorViewModel = new FormattedTextViewModel(
                        Resources.ShowErrorTipsText,
                        new TextActionMap(null, ShowErrorTips)
                    ));
            }
        }

        /// <summary>
        /// The link must already carry a query string, because the exit code is appended with
        /// '&amp;'; an exit code of 5 adds "&amp;error_code=5".
        /// </summary>
        private void ShowErrorTips()
        {
            WindowsTools.OpenBrowser(string.Format("{0}&error_code={1}", ForwardLinks.ShowErrorTipsInstallerLink, SollenixBootstrap.Instance.OperationTracker.ExitCode));
        }

        /// <summary>
        /// A custom action failure is signalled only by whether this file exists; its content is
        /// never read.
        /// </summary>
        private bool HasMsiError()
        {
            return File.Exists(Locations.MsiSignalErrorFile);
        }

        // Overrides ViewModelBase

        public override void OnShowView()
        {
            base.OnShowView();
            // Runs first, so a Success or Reboot result schedules finalization before the
            // quiet-mode early close below.
            CheckInstallerResult();

            //special case for automatic app close
            if (IsAllowAutoFinish())
            {
                // Quiet runs close right away, after any reboot prompt, without refreshing
                // bindings or checking the MSI marker.
                FinishInstallerWork();
                return;
            }

            // An empty property name tells bindings to re-read every property, so Caption, Text
            // and the visibility flags reflect the final result.
            OnPropertyChanged(string.Empty);

            if (!HasMsiError())
                return;

            m_HasMsiError = true;
        }

        // Properties ---------------------------
        public string Caption
        {
            get
            {
                // TryGetValue leaves caption null when the result has no entry, so the getter
                // returns null instead of throwing.
                if (m_OperationCaptions == null)
                {
                    m_OperationCaptions = CreateOperationCaptions();
                }

                var operationResult = SollenixBootstrap.Instance.OperationTracker.OperationResult;

                string caption;
                m_OperationCaptions.TryGetValue(operationResult, out caption);

                return caption;
            }
        }

        public string Text
        {
            get
            {
                if (m_OperationTexts == null)
                {
                    m_OperationTexts = CreateOperationTexts();
                }

                var operationResult = SollenixBootstrap.Instance.OperationTracker.OperationResult;

                // An MSI error overrides any non-error text: a Success result with the marker file
                // present shows UnusualBehaviourError, while an Error result keeps its own crash
                // report text.
                if (m_HasMsiError && operationResult != OperationResult.Error)
                {
                    return Resources.UnusualBehaviourError;
                }

                string text;
                m_OperationTexts.TryGetValue(operationResult, out text);

                return text;
            }
        }

        // Commands -----------------------------
        public ICommand SendCommand
        {
            // Each read returns a new command wrapping the same method.
            get { return new DelegateCommand(SendCrashReport); }
        }

        public ICommand CloseCommand
        {
            get { return new DelegateCommand(FinishInstallerWork); }
        }

        public ICommand OpenLogsFolderCommand
        {
            get { return new DelegateCommand(ViewLogsFolder); }
        }

        public bool UseIgnorableErrorText
        {
            // True when the tracker reports a non-empty installation message.
            get { return !String.IsNullOrEmpty(IgnorableErrorText); }
        }

        public string IgnorableErrorText
        {
            get { return SollenixBootstrap.Instance.OperationTracker.GetInstallationMessage; }
        }

        public bool IsShowAdditionalBlock 
        {
            get
            {
                // The error block shows for an Error result, or for an MSI error behind any other
                // result.
                return SollenixBootstrap.Instance.OperationTracker.OperationResult == OperationResult.Error ||
                       m_HasMsiError;
            }
        }

        protected string ErrorInfo
        {
            get
            {
                // A nonzero exit code such as 5 is formatted into the message, and an exit code of
                // 0 is shown as "Unhandled Exception". A format failure is logged and yields an
                // empty string.
                try
                {
                    // ReSharper disable once LocalizableElement
                    return SollenixBootstrap.Instance.OperationTracker.ExitCode != 0
                        ? (String.Format(Resources.InstallationResultErrorMessageFormat,
                            SollenixBootstrap.Instance.OperationTracker.ExitCode ))
                        : (String.Format(Resources.InstallationResultErrorMessageFormat, "Unhandled Exception"));
                }
                catch (Exception ex)
                {
                    Logger.Info("Error on try to format error info: {0}.", ex);
                    return String.Empty;
                }
            }
        }

        public string Message
        {
            get
            {
                return m_Message;
            }
            set
            {
                // Equal values raise no notification, unlike the crash report flags below, which
                // notify on every set.
                if (m_Message == value)
                    return;

                m_Message = value;
                OnPropertyChanged("Message");
            }
        }

        public bool IsCrashReportSending
        {
            get
            {
                return m_IsCrashReportSending;
            }
            set
            {
                m_IsCrashReportSending = value;

                OnPropertyChanged("IsCrashReportSending");
            }
        }

        public bool IsCrashReportSendingFailed
        {
            get
            {
                return m_IsCrashReportSendingFailed;
            }
            set
            {
                m_IsCrashReportSendingFailed = value;

                OnPropertyChanged("IsCrashReportSendingFailed");
            }
        }

        public bool IsCrashReportSent
        {
            get
            {
                return m_IsCrashReportSent;
            }
            set
            {
                if (m_IsCrashReportSent == value)
                    return;

                m_IsCrashReportSent = value;
                OnPropertyChanged("IsCrashReportSent");
            }
        }

        // Methods --------------------------

        private void SendCrashReport()
        {
            Logger.Info("SendCommand the crash report.");

            // The flag is set on the calling thread before the work is queued, so a second click
            // finds it set and returns. HandleException clears it when done.
            if (IsCrashReportSending)
            {
                Logger.Info("The crash report is already sending");
                return;
            }

            IsCrashReportSending = true;

            // The crash report is handled on a separate thread.
            ScheduleHandleException(SollenixBootstrap.Instance.OperationTracker.OperationError, Message);
        }

        /// <summary>
        /// Delegate BeginInvoke queues HandleException on a thread pool thread, so the caller
        /// returns at once. No EndInvoke is called, so nothing waits for the outcome.
        /// </summary>
        private void ScheduleHandleException(Exception exception, string message)
        {
            Action<Exception, string> action = HandleException;
            action.BeginInvoke(exception, message, null, null);
        }

        private void HandleException(Exception exception, string message)
        {
            // Clears the previous failure so that a retry starts from a neutral state.
            IsCrashReportSendingFailed = false;

            // Without a tracked exception a custom action failure would have nothing to report, so
            // an MsiException is substituted. With neither an exception nor an MSI error, null is
            // passed on.
            if (exception == null && m_HasMsiError)
            {
                exception = new MsiException("An error in Custom Actions has occurred.");
            }
            
            var result = m_CrashReporter.HandledException(exception, message);
            // A null result leaves both outcome flags unchanged. True marks the report sent. False
            // marks it not sent and failed.
            if (result != null)
            {
                // ReSharper disable once SwitchStatementMissingSomeCases (CrashReporter returns here only bool values)
                switch (result.Value)
                {
                    case true:
                        IsCrashReportSent = true;
                        break;
                    case false:
                        IsCrashReportSent = false;
                        IsCrashReportSendingFailed = true;
                        break;
                }
            }

            // Cleared last so that SendCommand accepts a new attempt.
            IsCrashReportSending = false;
        }

        public FormattedTextViewModel PrivacyPolicyViewModel
        {
            get
            {
                // Created once on first read; its action opens the privacy policy link.
                return m_PrivacyPolicyViewModel
                       ??
                       (m_PrivacyPolicyViewModel = new FormattedTextViewModel(Resources.ReportPrivacyPolicy,
                           new TextActionMap(null, OpenPrivacy)));
            }
        }

        private static void OpenPrivacy()
        {
            BrowserUtils.OpenBrowser(ForwardLinks.PrivacyInstallerLink);
        }

        private void FinishInstallerWork()
        {
            // The reboot check comes first. TryToReboot catches its own errors, so CloseApp still
            // runs.
            TryToReboot();
            m_NavigatorCallbacks.CloseApp();
        }

        private void TryToReboot()
        {
            try
            {
                Logger.Info("{0} complete.", WorkType.ToString());
                Logger.Info("Check for reboot.");
                // AskUserForReboot is called only when a restart is needed, because && stops at a
                // false NeedRestart.
                if (SollenixBootstrap.Instance.OperationTracker.NeedRestart &&
                    SollenixBootstrap.Instance.OperationTracker.AskUserForReboot())
                {
                    WindowsTools.Reboot();
                }
                else
                {
                    Logger.Info("Reboot not required.");
                }
            }
            catch (Exception ex)
            {
                Logger.Info("Error in TryToReboot, error: {0}.", ex);
            }
        }

        private static void ViewLogsFolder()
        {
            // The temp folder is the folder shown by OpenLogsFolderCommand.
            Process.Start("explorer.exe", Path.GetTempPath());
        }

        /// <summary>
        /// Runs FinalizeInstaller on a thread pool thread, because it can wait on a reboot prompt
        /// and on the auto-close delay.
        /// </summary>
        protected void ScheduleFinalizeInstaller()
        {
            Action action = FinalizeInstaller;
            action.BeginInvoke(null, null);
        }

        private void FinalizeInstaller()
        {
            // A registered TDI driver forces the reboot question even when the tracker needs no
            // restart. If the user declines, finalization continues as though no reboot were
            // needed.
            if (WorkaroundUtils.IsTdiDriverRegistered() ||
                SollenixBootstrap.Instance.OperationTracker.NeedRestart)
            {
                if (SollenixBootstrap.Instance.OperationTracker.AskUserForReboot())
                {
                    Logger.Info("Reboot is in process now...");
                    WindowsTools.Reboot();

                    // Once the reboot has started, the app closes and no pipe listener or
                    // auto-close is set up.
                    m_NavigatorCallbacks.CloseApp();
                    return;
                }
            }
            
            // OnShowView already closes quiet runs, so they need no listener or timer.
            if (StartupFlags.Quiet)
            {
                Logger.Info("This is Quiet installation, quit from FinalizeInstaller.");
                return;
            }

            // The listener starts before AutoClose, which blocks this thread, so a "close" message
            // over the pipe can finish the work before the delay ends.
            StartCommandListener();

            AutoClose();
        }

        private void StartCommandListener()
        {
            try
            {
                // Pipe creation failures are only logged, which leaves AutoClose to close the
                // page.
                CommunicationUtils.OpenPipeServer("SollenixInstaller", PipeConnected, 100);
            }
            catch (Exception ex)
            {
                Logger.Info("Error on pipe creation: {0}.", ex);
            }
        }

        private void AutoClose()
        {
            // the error page stays open on an error or a custom action failure
            if (SollenixBootstrap.Instance.OperationTracker.OperationResult == OperationResult.Error ||
                m_HasMsiError)
            {
                return;
            }

            Thread.Sleep(WAIT_BEFORE_AUTOCLOSE_TIMEOUT);
            FinishInstallerWork();
        }

        private bool IsAllowAutoFinish()
        {
            return StartupFlags.Quiet;
        }

        private void PipeConnected(IAsyncResult asyncResult)
        {
            try
            {
                Logger.Info("Pipe connected");

                // AsyncState must carry the server stream; anything else ends the handler.
                var pipeServer = (asyncResult.AsyncState as NamedPipeServerStream);
                if (pipeServer == null)
                {
                    Logger.Info("Cannot cast async state to pipe server.");
                    return;
                }

                // Completes the pending wait, which has to happen before any read.
                pipeServer.EndWaitForConnection(asyncResult);

                var buffer = IoUtils.ReadToEnd(pipeServer);

                pipeServer.Disconnect();

                // The bytes are decoded as UTF-8 and compared exactly: only "close" finishes the
                // work, and any other text is logged and ignored.
                var message = System.Text.Encoding.UTF8.GetString(buffer);
                Logger.Info("Pipe message is: {0}", message);

                switch (message)
                {
                    case "close":
                        Logger.Info("invoke Finish {0}.", WorkType.ToString());
                        FinishInstallerWork();
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Info("Error on pipe connected: {0}.", ex);
            }
        }

        /// <summary>
        /// Hook for subclasses, called before finalization is scheduled for Success or Reboot; does
        /// nothing by default.
        /// </summary>
        protected virtual void ExecuteOptionalAdditionalFinalAction()
        { }

        protected void CheckInstallerResult()
        {
            var operationResult = SollenixBootstrap.Instance.OperationTracker.OperationResult;

            Logger.Info("Check {0} result. Operation result is: {1}.", WorkType, operationResult);

            // Cancelled and Error results schedule nothing, so no finalization, pipe listener or
            // auto-close runs for them.
            switch (operationResult)
            {
                case OperationResult.Success:
                case OperationResult.Reboot:
                    ExecuteOptionalAdditionalFinalAction();
                    ScheduleFinalizeInstaller();
                    break;
            }
        }
    }
}
