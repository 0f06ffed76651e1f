/*
 * Controls the Windows service named "Sollenix Service" through one shared ServiceController,
 * whose Status changes only after Refresh or a wait. Starting and stopping follow the same path:
 * first let any pending transition finish via WaitForPendingOperation, refresh, and return early
 * if the service already has the target status. Otherwise they run the caller's command and block
 * until the target status is reached. The serviceName argument appears only in log messages,
 * because the controlled service is fixed in the constructor.
 */
using System;
using System.ServiceProcess;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Windows;
using Sollenix.UI.WindowsServiceControllers;

namespace Sollenix.UI.Services
{
    internal class WindowsServiceController : IWindowsServiceController
    {
        /// <summary>
        /// Every method uses this one instance, and its Status is a cached snapshot, so each status
        /// check is preceded by a Refresh.
        /// </summary>
        private readonly ServiceController serviceController;

        public ServiceControllerStatus Status
        {
            get { return serviceController.Status; }
        }

        public WindowsServiceController()
        {
            serviceController = new ServiceController("Sollenix Service");
        }

        public void Refresh()
        {
            serviceController.Refresh();
        }

        public void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout)
        {
            serviceController.WaitForStatus(status, timeout);
        }

        public void StartWindowsService(string serviceName, string command, string arguments, TimeSpan timeout)
        {
            Logger.Info("Starting Windows serivce {0} with command {1} {2}", serviceName, command, arguments);
            // The worst case blocks for about twice the timeout; with 30 s, that is up to 30 s for
            // a pending transition to finish, then up to 30 s more waiting for Running after the
            // command.
            WaitForPendingOperation(timeout);
            serviceController.Refresh();
            if (Status == ServiceControllerStatus.Running)
            {
                Logger.Info("Windows service is already running");
                return;
            }

            WindowsTools.ExecuteCommand(command, arguments, true);
            Logger.Info("Command has been executed. Waiting until service is started for {0}", timeout);
            // This throws System.ServiceProcess.TimeoutException if Running is not reached in
            // time, and nothing in this method catches it.
            WaitForStatus(ServiceControllerStatus.Running, timeout);
            Logger.Info("Finished waiting for service status");
        }

        public void StopWindowsService(string serviceName, string command, string arguments, TimeSpan timeout)
        {
            try
            {
                Logger.Info("Stopping Windows service {0} with command {1} {2}", serviceName, command, arguments);
                WaitForPendingOperation(timeout);
                serviceController.Refresh();
                if (Status == ServiceControllerStatus.Stopped)
                {
                    Logger.Info("Windows service is already stopped");
                    return;
                }

                WindowsTools.ExecuteCommand(command, arguments, true, 30000, true);
                // Processes with this name are ended after the command returns, before the wait
                // for Stopped begins.
                ProcessUtils.KillByName("JalroNor");

                Logger.Info("Command has been executed. Waiting until service is stopped for {0}", timeout);
                WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                Logger.Info("Finished waiting for service status");
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including a timeout waiting for Stopped, is
                // logged here, so the method returns normally whether or not the service stopped.
                Logger.Error("Error on stop service: {0}.", ex);
            }
        }

        /// <summary>
        /// Blocks until a transitional status reaches its end state, so the caller's next refresh
        /// and status check see a settled value.
        /// </summary>
        private void WaitForPendingOperation(TimeSpan timeout)
        {
            Logger.Info("Refreshing current status and if pending - wait until operation is finished");
            serviceController.Refresh();
            Logger.Info("Current status is {0}", Status);
            var status = Status;

            switch (status)
            {
                case ServiceControllerStatus.StartPending:
                    WaitForStatus(ServiceControllerStatus.Running, timeout);
                    break;
                case ServiceControllerStatus.StopPending:
                    WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    break;
                // Running, and statuses without a case such as Stopped or Paused, return without
                // waiting.
                case ServiceControllerStatus.Running:
                    break;
                case ServiceControllerStatus.ContinuePending:
                    WaitForStatus(ServiceControllerStatus.Running, timeout);
                    break;
                case ServiceControllerStatus.PausePending:
                    WaitForStatus(ServiceControllerStatus.Paused, timeout);
                    break;
            }

            Logger.Info("Finished waiting for pending operations. Current status is {0}", Status);
        }
    }
}
