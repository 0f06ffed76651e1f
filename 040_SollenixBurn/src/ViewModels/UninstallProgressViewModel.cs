/*
 * Runs the uninstall step. When shown, it waits a second, asks the Burn utilities to plan an
 * uninstall, and starts a half-second timer that copies the tracker's progress into Progress. The
 * tracker's OperationComplete event then stops the timer, sends a done page-view event if the
 * result counts as done, offers a reboot if the tracker needs one, and closes the app.
 */
namespace Sollenix.Burn.ViewModels
{
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Command;
    using Commons;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using Models;
    using Properties;
    using Telemetry;

    public class UninstallProgressViewModel : ViewModelBase
    {
        #region Constants

        /// <summary>
        /// Milliseconds OnShowView blocks its caller before planning the uninstall.
        /// </summary>
        private const int WAIT_BEFORE_UNINSTALL_TIMEOUT = 1000;

        #endregion

        #region Fields

        private readonly INavigatorCallbacks m_NavigatorCallbacks;
        private readonly DispatcherTimer m_UpdatePropertyTimer;
        private int m_Progress;
        private readonly IInstallerTelemetryService m_TelemetryService;

        #endregion

        #region Constructors

        public UninstallProgressViewModel(INavigatorCallbacks navigatorCallbacks)
        {
            this.m_NavigatorCallbacks = navigatorCallbacks;
            // The timer is bound to the dispatcher of the constructing thread, so ticks arrive
            // there; Background priority places them behind input and rendering work.
            this.m_UpdatePropertyTimer = new DispatcherTimer(new TimeSpan(0, 0, 0, 0, 500), DispatcherPriority.Background, this.UpdateInstallationProgress, Dispatcher.CurrentDispatcher);
            // The stored telemetry id is read now, before the uninstall removes it.
            this.m_TelemetryService = new InstallerTelemetryService(false);
            // Subscribed before OnShowView plans the uninstall, so completion is handled whenever
            // it arrives.
            SollenixBootstrap.Instance.OperationTracker.OperationComplete += this.CompleteUninstall;
        }

        #endregion

        /// <inheritdocs />
        public override string DisplayName
        {
            get { return Resources.SlideUninstallProgressName; }
        }

        #region Bindings

        public int Progress
        {
            get { return this.m_Progress; }
            set
            {
                if (this.m_Progress == value)
                {
                    return;
                }
                // quickstub: fix uninstall progress bar
                if (value >= 100)
                {
                    return;
                }
                // Values of 100 or more are dropped, so the bar stays at its last lower value,
                // such as 99, until the app closes.
                this.m_Progress = value;
                this.OnPropertyChanged("Progress");
            }
        }

        public ICommand BreakUninstallation
        {
            // Both commands route to the same navigator Cancel.
            get { return new DelegateCommand(this.m_NavigatorCallbacks.Cancel); }
        }

        public ICommand Cancel
        {
            get { return new DelegateCommand(this.m_NavigatorCallbacks.Cancel); }
        }

        #endregion

        #region ViewModelBase overrides

        #region Handlers

        private void UpdateInstallationProgress(object sender, EventArgs e)
        {
            // Each 500 ms tick copies the tracker's percentage; equal or out-of-range values are
            // filtered by the setter.
            this.Progress = SollenixBootstrap.Instance.OperationTracker.Progress;
        }

        private void CompleteUninstall()
        {
            SollenixBootstrap.Instance.Logger.Message("Uninstall complete.");

            // Stops the timer first so no progress ticks arrive during the reboot prompt or after
            // close.
            this.m_UpdatePropertyTimer.Stop();
            // The done telemetry event goes out only when InstallProgressViewModel.IsDone accepts
            // the tracker's result.
            if (InstallProgressViewModel.IsDone(SollenixBootstrap.Instance.OperationTracker.OperationResult))
            {
                this.m_TelemetryService.SendTelemetryPageViewEvent(InstallerTelemetryConstants.PAGE_VIEW_UNINSTALL_DONE);
            }

            SollenixBootstrap.Instance.Logger.Message("Check for reboot.");

            // The prompt appears only when the tracker needs a restart; CloseApp runs whether or
            // not a reboot was started.
            if (SollenixBootstrap.Instance.OperationTracker.NeedRestart && this.AskUserForReboot())
            {
                WindowsTools.Reboot();
            }

            // Close the app
            this.m_NavigatorCallbacks.CloseApp();
        }

        #endregion

        public override void OnShowView()
        {
            Thread.Sleep(WAIT_BEFORE_UNINSTALL_TIMEOUT);
            SollenixBootstrap.Instance.Logger.Message("OnShowView_Uninstall, Sollenix state: {0}", SollenixBootstrap.Instance.OperationTracker.OperationResult);
            // Only planning is requested here; progress and completion come back through the
            // tracker.
            SollenixBootstrap.Instance.BurnUtils.PlanAction(LaunchAction.Uninstall);

            this.m_UpdatePropertyTimer.Start();
        }

        #endregion

        private bool AskUserForReboot()
        {
            try
            {
                SollenixBootstrap.Instance.Logger.Message("Ask user for reboot.");
                // Yes is the only answer that reboots; No or any exception counts as declining.
                return (MessageBox.Show(Resources.MessageBoxUninstallRestartRequiredText, Resources.MessageBoxRestartRequiredCaption, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes);
            }
            catch (Exception e)
            {
                SollenixBootstrap.Instance.Logger.Message("Error on ask user for reboot: {0}.", e);
                return false;
            }
        }
    }
}
