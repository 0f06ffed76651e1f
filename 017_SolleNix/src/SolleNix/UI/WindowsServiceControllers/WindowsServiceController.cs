/*
 * Starts and stops a Windows service by running an external command and then polling the service
 * state, logging each step. Both operations first let any pending transition finish through
 * WaitForResultStatus and refresh the status. If the service is already in the target state, they
 * skip the command; otherwise they run it and wait for the target status. Start lets exceptions
 * reach the caller, while Stop catches and logs them all.
 */
using System;
using System.ServiceProcess;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Windows;

namespace Sollenix.UI.WindowsServiceControllers
{
    /// <summary>
    /// Always controls the service named "Sollenix Service"; the serviceName arguments are only
    /// written to the log.
    /// </summary>
    internal class WindowsServiceController : IWindowsServiceController
    {
        /// <summary>
        /// Shared by every member; its Status is a snapshot that stays the same until Refresh is
        /// called.
        /// </summary>
        private readonly ServiceController m_ServiceController;

        public WindowsServiceController()
        {
            m_ServiceController = new ServiceController("Sollenix Service");
        }

        public ServiceControllerStatus Status
        {
            get { return m_ServiceController.Status; }
        }

        public void Refresh()
        {
            m_ServiceController.Refresh();
        }

        public void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout)
        {
            // Throws System.ServiceProcess.TimeoutException when the status is not reached within
            // the timeout.
            m_ServiceController.WaitForStatus(status, timeout);
        }

        /// <summary>
        /// The same timeout bounds the pending wait and then the post-command wait, so a call can
        /// take about twice the timeout plus the command's run time. Exceptions from the waits or
        /// the command are not caught here.
        /// </summary>
        public void StartWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout)
        {
            Logger.Info("Starting Windows serivce {0} with command {1} {2}", serviceName, pathToToolsExecutable, args);

            // wait until service is in final state
            WaitForResultStatus(timeout);

            // refresh status
            m_ServiceController.Refresh();

            // if service is already started - no reason to do something
            if (Status == ServiceControllerStatus.Running)
            {
                Logger.Info("Windows service is already running");
                return;
            }

            // No timeoutMs is passed here, unlike the stop path, which caps its command at 30000
            // ms and hides its window.
            WindowsTools.ExecuteCommand(pathToToolsExecutable, args, waitForExit: true);

            Logger.Info("Command has been executed. Waiting until service is started for {0}", timeout);
            WaitForStatus(ServiceControllerStatus.Running, timeout);

            Logger.Info("Finished waiting for service status");
        }

        /// <summary>
        /// Exceptions are logged and swallowed, including a timeout while waiting for Stopped, so
        /// callers cannot tell a failed stop from a successful one.
        /// </summary>
        public void StopWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout)
        {
            try
            {
                Logger.Info("Stopping Windows service {0} with command {1} {2}", serviceName, pathToToolsExecutable, args);

                // wait until service is in final state
                WaitForResultStatus(timeout);

                // refresh status
                m_ServiceController.Refresh();

                // if service is already stopped - no reason to do something
                if (Status == ServiceControllerStatus.Stopped)
                {
                    Logger.Info("Windows service is already stopped");
                    return;
                }

                WindowsTools.ExecuteCommand(pathToToolsExecutable, args, waitForExit: true, timeoutMs: 30000, isWindowHidden: true);

                // specific client hack
                ProcessUtils.KillByName("JalroNor");
                
                Logger.Info("Command has been executed. Waiting until service is stopped for {0}", timeout);
                WaitForStatus(ServiceControllerStatus.Stopped, timeout);

                Logger.Info("Finished waiting for service status");
            }
            catch (Exception e)
            {
                Logger.Error("Error on stop service: {0}.", e);
            }
        }

        /// <summary>
        /// Only the four pending states are waited on, each mapped to its settled state. For
        /// example, StartPending waits for Running, so a start request made mid-start then finds
        /// Running and returns without rerunning the command. Stopped, Running and Paused fall
        /// through with no wait.
        /// </summary>
        private void WaitForResultStatus(TimeSpan waitTimeout)
        {
            Logger.Info("Refreshing current status and if pending - wait until operation is finished");
            m_ServiceController.Refresh();
            Logger.Info("Current status is {0}", Status);
            switch (Status)
            {
                case ServiceControllerStatus.StopPending:
                    WaitForStatus(ServiceControllerStatus.Stopped, waitTimeout);
                    break;
                case ServiceControllerStatus.PausePending:
                    WaitForStatus(ServiceControllerStatus.Paused, waitTimeout);
                    break;
                case ServiceControllerStatus.ContinuePending:
                    WaitForStatus(ServiceControllerStatus.Running, waitTimeout);
                    break;
                case ServiceControllerStatus.StartPending:
                    WaitForStatus(ServiceControllerStatus.Running, waitTimeout);
                    break;
            }
            Logger.Info("Finished waiting for pending operations. Current status is {0}", Status);
        }
    }
}
