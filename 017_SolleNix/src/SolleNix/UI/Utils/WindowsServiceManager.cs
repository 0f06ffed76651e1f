/*
 * Starts and stops a Windows service by running a given command line, then waiting on a
 * ServiceController bound to one fixed service name until the target state is reached. Both paths
 * first let any pending transition settle and refresh the cached status, and they skip the command
 * if the service is already in the target state. Start lets wait timeouts propagate, while stop
 * logs and swallows every exception.
 */
#region

using System;
using System.ServiceProcess;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Windows;

#endregion

namespace Sollenix.UI.Utils {
    internal class WindowsServiceManager : IWindowsServiceManager {
        private readonly ServiceController serviceController;

        public WindowsServiceManager() {
            // The controller stays tied to this name for the object's lifetime; the serviceName
            // arguments below appear only in log lines.
            serviceController = new ServiceController("vatdk");
        }

        public ServiceControllerStatus Status {
            get { return serviceController.Status; }
        }

        public void Refresh() {
            serviceController.Refresh();
        }

        public void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout) {
            serviceController.WaitForStatus(status, timeout);
        }

        public void StartWindowsService(string serviceName, string imagePath, string arguments, TimeSpan timeout) {
            Logger.Info("Attempt to start windows service {0} with image {1} and args {2}", serviceName, imagePath, arguments);
            // The pending wait and the later wait each get the full timeout, so a 30 second
            // timeout can block for about 60 seconds.
            WaitForPendingStatus(timeout);
            Refresh();
            if (Status == ServiceControllerStatus.Running) {
                Logger.Info("Skip waiting for service, service already running");
                return;
            }

            // Reached for any state but Running, Stopped and Paused included; if Running is not
            // reached in time, WaitForStatus throws to the caller.
            WindowsTools.ExecuteCommand(imagePath, arguments, true);
            Logger.Info("Waiting for service start with timeout: {0}", timeout);
            WaitForStatus(ServiceControllerStatus.Running, timeout);
            Logger.Info("Service startup done");
        }

        public void StopWindowsService(string serviceName, string imagePath, string arguments, TimeSpan timeout) {
            try {
                Logger.Info("Attempt to stop windows service {0} with image {1} and args {2}", serviceName, imagePath, arguments);
                WaitForPendingStatus(timeout);
                Refresh();
                if (Status != ServiceControllerStatus.Stopped) {
                    // Any state but Stopped, Running or Paused included, triggers the stop
                    // command, followed by killing processes named serverstub.
                    WindowsTools.ExecuteCommand(imagePath, arguments, true, 30000, true);
                    ProcessUtils.KillByName("serverstub");
                    Logger.Info("Waiting for service stop with timeout: {0}", timeout);
                    WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    Logger.Info("Service stop done");
                }
                else {
                    Logger.Info("Service already stopped");
                }
            }
            catch (Exception ex) {
                Logger.Error("Exception when stopped service: {0}", ex);
            }
        }

        private void WaitForPendingStatus(TimeSpan timeout) {
            Logger.Info("Service in stopped state. Waiting for timeout");
            Refresh();
            Logger.Info("Check status {0}", Status);
            var status = Status;
            // Each pending state waits for the state it is heading to; settled states, Running
            // included, fall through without waiting.
            switch (status) {
                case ServiceControllerStatus.ContinuePending:
                    WaitForStatus(ServiceControllerStatus.Running, timeout);
                    break;
                case ServiceControllerStatus.StopPending:
                    WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    break;
                case ServiceControllerStatus.Running:
                    break;
                case ServiceControllerStatus.PausePending:
                    WaitForStatus(ServiceControllerStatus.Paused, timeout);
                    break;
                case ServiceControllerStatus.StartPending:
                    WaitForStatus(ServiceControllerStatus.Running, timeout);
                    break;
            }

            Logger.Info("Service status after waiting: {0}", Status);
        }
    }
}
