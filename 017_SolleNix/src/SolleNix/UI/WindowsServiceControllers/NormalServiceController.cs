/*
 * Controls the real Windows service through ServiceController and also through an external command
 * tool. Before starting or stopping, it waits for any pending state to settle. On failures it also
 * logs the output of an sc query for the service.
 */
namespace Sollenix.UI.WindowsServiceControllers
{
    using System;
    using System.ServiceProcess;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Utils;

    internal class NormalServiceController : IWindowsServiceController
    {
        #region Constants

        /// <summary>
        /// Timeout, in milliseconds, for the diagnostic sc query.
        /// </summary>
        private const int SERVICE_CONTROL_CMD_TIMEOUT_MS = 2000;

        private static readonly string SC_QUERY_SOLLENIX_SERVICE_COMMAND = va.vb.qv();

        #endregion

        #region Fields

        /// <summary>
        /// Bound to one fixed service name in the constructor. The serviceName parameter of the
        /// start and stop methods is only logged.
        /// </summary>
        private readonly ServiceController m_ServiceController;

        #endregion

        #region Constructors

        public NormalServiceController()
        {
            m_ServiceController = new ServiceController(va.vb.qo());
        }

        #endregion

        #region Properties

        public ServiceControllerStatus Status
        {
            get
            {
                try
                {
                    // Refresh comes first, because ServiceController keeps returning its cached
                    // status otherwise. On failure the query output is logged before the exception
                    // is rethrown.
                    m_ServiceController.Refresh();
                    return m_ServiceController.Status;
                }
                catch (Exception ex)
                {
                    Logger.Error(va.vb.qP(), ex);
                    LogScQueryResult();

                    throw;
                }
            }
        }
        #endregion

        public void Refresh()
        {
            m_ServiceController.Refresh();
        }

        public void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout)
        {
            // ServiceController.WaitForStatus throws a TimeoutException if the status is not
            // reached in time.
            m_ServiceController.WaitForStatus(status, timeout);
        }

        public void StartWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout)
        {
            try
            {
                // Waiting for a pending state first avoids treating a half-started or half-stopped
                // service as a final state.
                WaitForResultStatus(timeout);

                if (Status == ServiceControllerStatus.Running)
                {
                    Logger.Info(va.vb.qp());
                    return;
                }

                Logger.Info(va.vb.qQ(), serviceName, pathToToolsExecutable, args);
                // The service is started through the external tool with the caller's path and
                // arguments, not through ServiceController.Start.
                WindowsTools.ExecuteCommand(pathToToolsExecutable, args, true);

                Logger.Info(va.vb.qq(), timeout);
                // A timeout here throws and ends in the rethrowing catch below.
                WaitForStatus(ServiceControllerStatus.Running, timeout);

                Logger.Info(va.vb.qR());
            }
            catch (Exception ex)
            {
                // Start failures are logged together with the sc output and then rethrown to the
                // caller.
                Logger.Error(va.vb.qr(), ex);
                LogScQueryResult();

                throw;
            }
        }

        public void StopWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout)
        {
            try
            {
                Logger.Info(va.vb.qS(), serviceName, pathToToolsExecutable, args);
                WaitForResultStatus(timeout);

                if (Status == ServiceControllerStatus.Stopped)
                {
                    Logger.Info(va.vb.qs());
                    return;
                }

                // Runs the external stop command with a 30000 ms timeout.
                WindowsTools.ExecuteCommand(pathToToolsExecutable, args, true, 30000, true, false, null);

                // Also kills processes by the same name the console controller looks up, in case
                // such a process is running.
                ProcessUtils.KillByName(va.vb.am());

                Logger.Info(va.vb.qT(), timeout);
                WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                Logger.Info(va.vb.qR());
            }
            catch (Exception ex)
            {
                // Stop failures, including a wait timeout, are logged but not rethrown, so the
                // caller only sees that the method returned.
                LogScQueryResult();
                Logger.Error(va.vb.qt(), ex);
            }
        }

        #region Methods

        /// <summary>
        /// Waits only in pending states. For example, StopPending waits for Stopped, while
        /// StartPending and ContinuePending wait for Running. Settled states fall through with no
        /// wait. Timeouts propagate from WaitForStatus.
        /// </summary>
        private void WaitForResultStatus(TimeSpan waitTimeout)
        {
            var initialStatus = Status;

            Logger.Info(va.vb.qU(), initialStatus);

            switch (initialStatus)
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

            Logger.Info(va.vb.qu(), Status);
        }

        /// <summary>
        /// Runs the fixed sc query inside cmd and logs its output. It serves only as diagnostics on
        /// the error paths.
        /// </summary>
        private static void LogScQueryResult()
        {
            string result = WindowsTools.ExecuteCommandWithinCmd(SC_QUERY_SOLLENIX_SERVICE_COMMAND, false, SERVICE_CONTROL_CMD_TIMEOUT_MS);
            Logger.Info(va.vb.qV(), result);
        }

        #endregion
    }
}
