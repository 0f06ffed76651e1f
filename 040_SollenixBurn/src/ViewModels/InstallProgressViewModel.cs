/*
 * Install step of the wizard. When shown, it plans the Burn Install action and starts a 500 ms
 * timer that copies the operation tracker's progress into Progress. When the tracker raises
 * OperationComplete, the step stops the timer and takes the final progress. On a successful or
 * reboot-pending result it also writes the telemetry flag and sends the done page view. It then
 * moves the navigator on, whatever the result.
 */
namespace Sollenix.Burn.ViewModels
{
    using System;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Command;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using Properties;
    using Sollenix.Burn.Telemetry;

    /// <summary>
    /// Install step. It starts the Burn install when shown and polls progress twice a second; when
    /// the tracker reports completion it moves on to the result step.
    /// </summary>
    public class InstallProgressViewModel : ViewModelBase
    {
        private readonly INavigatorCallbacks m_NavigatorCallbacks;
        private readonly DispatcherTimer m_UpdatePropertyTimer;
        private int m_Progress;

        // Made with the step, so the install's telemetry id exists before the install runs.
        private readonly IInstallerTelemetryService m_TelemetryService = new InstallerTelemetryService(true);

        public InstallProgressViewModel(INavigatorCallbacks navigatorCallbacks)
        {
            this.m_NavigatorCallbacks = navigatorCallbacks;
            // Ticks run at Background priority on the dispatcher of the thread that builds the
            // step.
            this.m_UpdatePropertyTimer = new DispatcherTimer(new TimeSpan(0, 0, 0, 0, 500), DispatcherPriority.Background, this.UpdateInstallationProgress, Dispatcher.CurrentDispatcher);
            // The subscription is made at construction, before the install is planned, so
            // completion cannot be raised before a handler exists.
            SollenixBootstrap.Instance.OperationTracker.OperationComplete += this.CompleteInstall;
        }

        public override string DisplayName
        {
            get { return Resources.SlideInstallProgressName; }
        }

        public int Progress
        {
            get { return this.m_Progress; }
            set
            {
                // Equal values raise nothing, so the poll notifies the view only when progress
                // actually moves.
                if (this.m_Progress == value)
                {
                    return;
                }

                this.m_Progress = value;
                this.OnPropertyChanged("Progress");
            }
        }

        public ICommand Cancel
        {
            // A new command on each read. It forwards to the callbacks' Cancel.
            get { return new DelegateCommand(this.m_NavigatorCallbacks.Cancel); }
        }

        public override void OnShowView()
        {
            SollenixBootstrap.Instance.Logger.Message("OnShowView_Install, Sollenix state: {0}", SollenixBootstrap.Instance.OperationTracker.OperationResult);
            SollenixBootstrap.Instance.BurnUtils.PlanAction(LaunchAction.Install);
            this.m_UpdatePropertyTimer.Start();
        }

        private void UpdateInstallationProgress(object sender, EventArgs e)
        {
            this.Progress = SollenixBootstrap.Instance.OperationTracker.Progress;
        }

        private void CompleteInstall()
        {
            SollenixBootstrap.Instance.Logger.Message("Install complete.");
            this.m_UpdatePropertyTimer.Stop();
            // Read once more after the timer stops, so the final value shows even if it arrived
            // between two ticks.
            this.Progress = SollenixBootstrap.Instance.OperationTracker.Progress;
            if (IsDone(SollenixBootstrap.Instance.OperationTracker.OperationResult))
            {
                // The flag hands the telemetry id and the user's consent on to the program.
                this.m_TelemetryService.CreateTelemetryEnabledFlagIfNeeded();
                this.m_TelemetryService.SendTelemetryPageViewEvent(InstallerTelemetryConstants.PAGE_VIEW_INSTALL_DONE);
            }

            // Next runs on failure too, so the following step shows the outcome either way.
            this.m_NavigatorCallbacks.Next();
        }

        internal static bool IsDone(OperationResult result)
        {
            // A pending reboot still counts as a completed install.
            return result == OperationResult.Success || result == OperationResult.Reboot;
        }
    }
}
