/*
 * Starts and stops one Windows service by running an external command, then polls the Service
 * Control Manager until the service reaches the wanted state. Start and stop both let any pending
 * transition settle first, then refresh the cached status. They skip the command if the service is
 * already in the target state; otherwise they run it and wait up to the given timeout. A wait
 * timeout in start reaches the caller, while stop logs every exception and returns normally.
 */
using System;
using System.ServiceProcess;

using Sollenix.Commons.Utils;
using Sollenix.Commons.Windows;
using Infrastructure;

namespace ServiceControl
{
    internal class WindowsServiceController : IServiceController
    {
        #region Private members

        private readonly ServiceController _serviceController;

        #endregion

        #region ctor

        public WindowsServiceController()
        {
            // The controller is bound to this one service name for its whole lifetime; the
            // serviceName argument to start and stop is only written to the log.
            _serviceController = new ServiceController("Sollenix Service");
        }

        #endregion

        #region Implementation of IServiceController

        /// <summary>
        /// ServiceController caches its status, so this value is only as current as the last
        /// Refresh call.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get { return _serviceController.Status; }
        }

        public void Refresh()
        {
            _serviceController.Refresh();
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            // Throws System.ServiceProcess.TimeoutException if the status is not reached within
            // timeout.
            _serviceController.WaitForStatus(desiredStatus, timeout);
        }

        public void StartWindowsService(string serviceName, string executeCommand, string executeCommandArgs, TimeSpan timeout)
        {
            Logger.Info("Starting Windows serivce {0} with command {1} {2}", serviceName, executeCommand,
                executeCommandArgs);

            WaitUntilTransitionsFinished(timeout);

            // Re-reads the status so the check below sees the state after any pending transition
            // has ended.
            _serviceController.Refresh();

            // Only Running skips the command; a Stopped or Paused service goes through it.
            if (Status != ServiceControllerStatus.Running)
            {
                // Passing true makes the call wait for the command to finish before the status is
                // polled.
                WindowsTools.ExecuteCommand(executeCommand, executeCommandArgs, true);

                Logger.Info("Command has been executed. Waiting until service is started for {0}", timeout);
                WaitForStatus(ServiceControllerStatus.Running, timeout);

                Logger.Info("Finished waiting for service status");
            }
            else
            {
                Logger.Info("Windows service is already running");
            }
        }

        public void StopWindowsService(string serviceName, string executeCommand, string executeCommandArgs, TimeSpan timeout)
        {
            try
            {
                Logger.Info("Stopping Windows service {0} with command {1} {2}", serviceName, executeCommand,
                    executeCommandArgs);

                WaitUntilTransitionsFinished(timeout);

                _serviceController.Refresh();

                if (Status == ServiceControllerStatus.Stopped)
                {
                    Logger.Info("Windows service is already stopped");
                    return;
                }

                // The command has its own fixed limit of 30000, separate from timeout.
                WindowsTools.ExecuteCommand(executeCommand, executeCommandArgs,
                    waitForFinish: true,
                    timeout: 30000,
                    periodicCheck: true);

                // Runs after the stop command has returned and before the wait for Stopped.
                ProcessUtils.KillByName("JalroNor");

                Logger.Info("Command has been executed. Waiting until service is stopped for {0}", timeout);
                WaitForStatus(ServiceControllerStatus.Stopped, timeout);

                Logger.Info("Finished waiting for service status");
            }
            catch (Exception ex)
            {
                // Any failure, including a wait timeout, is logged and swallowed here, so the
                // caller sees the same result whether or not the service stopped.
                Logger.Error("Error on stop service: {0}.", ex);
            }
        }

        #endregion

        private void WaitUntilTransitionsFinished(TimeSpan timeout)
        {
            Logger.Info("Refreshing current status and if pending - wait until operation is finished");
            _serviceController.Refresh();

            Logger.Info("Current status is {0}", Status);

            ServiceControllerStatus serviceStatus = Status;

            // Each pending state is waited into the state it leads to, e.g. StopPending waits for
            // Stopped, and stable states need no wait. A start or stop call can therefore wait up
            // to timeout here and again after the command, about twice timeout in total.
            switch (serviceStatus)
            {
                case ServiceControllerStatus.StartPending:
                    WaitForStatus(ServiceControllerStatus.Running, timeout);
                    break;
                case ServiceControllerStatus.StopPending:
                    WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    break;
                case ServiceControllerStatus.ContinuePending:
                    WaitForStatus(ServiceControllerStatus.Running, timeout);
                    break;
                case ServiceControllerStatus.PausePending:
                    WaitForStatus(ServiceControllerStatus.Paused, timeout);
                    break;
                default:
                    break;
            }

            Logger.Info("Finished waiting for pending operations. Current status is {0}",
                Status);
        }
    }
}
