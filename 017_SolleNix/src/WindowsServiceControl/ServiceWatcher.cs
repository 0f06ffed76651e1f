/*
 * Starts or stops one fixed Windows service by running an external command, then blocks until the
 * service reports the matching state. StartWindowsService and StopWindowsService follow the same
 * order of steps. First WaitForPendingOperations lets any running transition finish. Then a
 * refresh and state check skips the command if the service is already in the target state. Then
 * the command runs, and WaitForStatus waits up to the given timeout. The same timeout is used for
 * both waits, so a call can block for about twice that long plus the command's own runtime.
 */
using System;
using System.ServiceProcess;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Windows;
using System.Runtime.CompilerServices;

namespace WindowsServiceControl
{
    /// <summary>
    /// Wraps one ServiceController for "Sollenix Service"; callers run a start or stop command and
    /// then block until the service reaches the matching state.
    /// </summary>
    internal class ServiceWatcher : WindowsServices.IWindowsServiceController
    {
        /// <summary>
        /// Created once per instance; its Status is cached until Refresh or WaitForStatus
        /// re-queries it.
        /// </summary>
        private readonly ServiceController serviceController;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ServiceWatcher()
        {
            this.serviceController = new ServiceController("Sollenix Service");
        }

        /// <summary>
        /// Returns the controller's cached value, which is why each state check is preceded by a
        /// Refresh.
        /// </summary>
        public ServiceControllerStatus Status
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.serviceController.Status;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Refresh()
        {
            this.serviceController.Refresh();
        }

        /// <summary>
        /// Polls the service until it reaches o, and throws System.ServiceProcess.TimeoutException
        /// if x elapses first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WaitForStatus(ServiceControllerStatus o, TimeSpan x)
        {
            this.serviceController.WaitForStatus(o, x);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartWindowsService(string o, string x, string @as, TimeSpan bi)
        {
            Logger.Info("Starting Windows serivce {0} with command {1} {2}", new object[]
            {
                o,
                x,
                @as
            });
            // Settling pending transitions first keeps the check below from seeing a transient
            // state. For example, StopPending becomes Stopped before the decision is made.
            this.WaitForPendingOperations(bi);
            this.serviceController.Refresh();
            if (this.Status == ServiceControllerStatus.Running)
            {
                Logger.Info("Windows service is already running", new object[0]);
                return;
            }
            // Reached for any non-Running state, including Paused. A service left Paused by a
            // PausePending wait is therefore started by command.
            WindowsTools.ExecuteCommand(x, @as, true);
            Logger.Info("Command has been executed. Waiting until service is started for {0}", new object[]
            {
                bi
            });
            // With bi of 60 seconds, this wait and the pending wait can each take up to 60
            // seconds. A timeout here propagates to the caller, since this method has no catch.
            this.WaitForStatus(ServiceControllerStatus.Running, bi);
            Logger.Info("Finished waiting for service status", new object[0]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StopWindowsService(string o, string x, string @as, TimeSpan bi)
        {
            // Any exception, including a wait timeout, is logged and swallowed, so the caller
            // returns normally whether or not the stop succeeded.
            try
            {
                Logger.Info("Stopping Windows service {0} with command {1} {2}", new object[]
                {
                    o,
                    x,
                    @as
                });
                this.WaitForPendingOperations(bi);
                this.serviceController.Refresh();
                if (this.Status == ServiceControllerStatus.Stopped)
                {
                    Logger.Info("Windows service is already stopped", new object[0]);
                    return;
                }
                WindowsTools.ExecuteCommand(x, @as, true, 30000, true);
                // Runs after the stop command and before waiting, so the process named here is
                // ended even if the service is still stopping.
                ProcessUtils.KillByName("JalroNor");
                Logger.Info("Command has been executed. Waiting until service is stopped for {0}", new object[]
                {
                    bi
                });
                this.WaitForStatus(ServiceControllerStatus.Stopped, bi);
                Logger.Info("Finished waiting for service status", new object[0]);
            }
            catch (Exception ex)
            {
                Logger.Error("Error on stop service: {0}.", new object[]
                {
                    ex
                });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WaitForPendingOperations(TimeSpan o)
        {
            Logger.Info("Refreshing current status and if pending - wait until operation is finished", new object[0]);
            this.serviceController.Refresh();
            Logger.Info("Current status is {0}", new object[]
            {
                this.Status
            });
            ServiceControllerStatus @as = this.Status;
            // Each pending state is mapped to the state it leads to. Running, Stopped and Paused
            // need no wait, and a wait that times out throws out of this method.
            switch (@as)
            {
                case ServiceControllerStatus.StartPending:
                    this.WaitForStatus(ServiceControllerStatus.Running, o);
                    break;
                case ServiceControllerStatus.ContinuePending:
                    this.WaitForStatus(ServiceControllerStatus.Running, o);
                    break;
                case ServiceControllerStatus.PausePending:
                    this.WaitForStatus(ServiceControllerStatus.Paused, o);
                    break;
                case ServiceControllerStatus.StopPending:
                    this.WaitForStatus(ServiceControllerStatus.Stopped, o);
                    break;
            }
            // The status logged here is current, because WaitForStatus refreshes the controller
            // while it polls.
            Logger.Info("Finished waiting for pending operations. Current status is {0}", new object[]
            {
                this.Status
            });
        }
    }
}
