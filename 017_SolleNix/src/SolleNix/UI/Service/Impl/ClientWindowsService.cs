/*
 * Starts, stops and queries the Sollenix Windows service for the UI. StartWindowsService starts
 * the service directly through ServiceUtils when the startup mode is Manual or Automatic and the
 * API connection is accessible. Otherwise it hands the start to the tools executable through
 * m_ServiceController. StopWindowsService always uses the tools executable, and only when the
 * service process is running. Both can wait for the target status, falling back to a 30-second
 * timeout. Start failures become CriticalServiceException, while stop failures are only logged.
 */
using System;
using SolleNix.Utils.Wpf;
using TinyMessenger;
using System.ServiceProcess;
using Sollenix.Commons;
using Sollenix.Commons.Utils;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Windows;
using Sollenix.UI.Exceptions;
using Sollenix.Commons.Settings;
using SolleNix.Utils.Base.Utils;
using Sollenix.UI.WindowsServiceControllers;
using Logger = SolleNix.Utils.Base.Logging.Logger;
using ProcessUtils = SolleNix.Utils.Windows.ProcessUtils;

namespace Sollenix.UI.Service.Impl
{
    /// <inheritdoc cref="IClientWindowsService"/>
    public class ClientWindowsService : IClientWindowsService
    {
        #region Private fields

        /// <summary>
        /// Each instance creates its own controller, which serves Status reads, external start and
        /// stop, and status waits.
        /// </summary>
        private readonly IWindowsServiceController m_ServiceController = new Services.WindowsServiceController();

        // Timeout to get service status
        private readonly TimeSpan m_WaitForStatusTimeout = TimeSpan.FromSeconds(30);

        #endregion

        /// <inheritdoc />
        public bool IsServiceExists
        {
            get
            {
                try
                {
                    Logger.Verbose(@"#IsServiceExists Getting service status");

                    // Existence is inferred from this read. Any exception means false, and a
                    // successful read means true whatever the status.
                    var controllerServiceStatus = m_ServiceController.Status;

                    Logger.Verbose(@"#IsServiceExists Service status is {0}", controllerServiceStatus);

                    return true;
                }
                catch (Exception)
                {
                    Logger.Verbose(@"#IsServiceExists Getting service status failed");
                    return false;
                }
            }
        }

        /// <inheritdoc />
        public void StartWindowsService(bool isWaitForRun, TimeSpan waitTimeout = new TimeSpan())
        {
            try
            {
                Logger.Info("#StartWindowsService Starting");

                //For a service running in the SELF_CONTROL or DISABLED POLICY mode we can't change the startup type
                var type = ServiceUtils.GetServiceStartupMode(Constants.ServiceName);
                // Only a warning, and the method carries on to the checks below.
                if (type != ServiceStartMode.Automatic)
                {
                    Logger.Warn("#StartWindowsService The service \"{0}\" is in the {1} mode. Can't run the service", Constants.ServiceName, type);
                }

                // Disabled, or any other mode that is neither Manual nor Automatic, skips to the
                // external starter. The direct path returns at once, ignoring isWaitForRun and
                // skipping the Finished log.
                if ((type == ServiceStartMode.Manual || type == ServiceStartMode.Automatic)
                    && ServiceSecurityUtils.CheckIfServiceAccessible(Constants.ApiConnectionName))
                {
                    
                    //By default, we try to run a Windows service via an API, because it's realized in power mode
                    Logger.Verbose(@"#StartWindowsService Trying to run the service via an API");
                    ServiceUtils.RunWindowsService(Constants.ServiceName);
                    return;

                }

                //If choose an external starter, then we certainly need to restart the service
                m_ServiceController.StartWindowsService(
                    Constants.ServiceName, 
                    Locations.SollenixToolsExecutablePath, 
                    @"service -r", 
                    m_WaitForStatusTimeout);

                // The external start above always gets the 30-second timeout, and waitTimeout
                // affects only the wait below.
                if (!isWaitForRun)
                {
                    return;
                }

                // default(TimeSpan) is zero and is also the parameter default, so passing
                // TimeSpan.Zero explicitly also waits 30 seconds.
                var timeout = waitTimeout == default(TimeSpan) ? m_WaitForStatusTimeout : waitTimeout;
                m_ServiceController.WaitForStatus(ServiceControllerStatus.Running, timeout);

                Logger.Info("#StartWindowsService Finished");
            }
            catch (Exception ex)
            {
                Logger.Error("#StartWindowsService failed with exception:", ex);
                // Every failure reaches the caller as CriticalServiceException, with the original
                // exception as its inner exception.
                throw new CriticalServiceException(@"Unable to start Sollenix service", ex);
            }
        }

        /// <inheritdoc />
        public void StopWindowsService(bool isWaitForRun, TimeSpan waitTimeout = new TimeSpan())
        {
            try
            {
                Logger.Info("#StopWindowsService Starting");

                //Checks if there's a process in memory
                //In many cases, if there's no process, an exception will be thrown
                //So, we need to check it before
                if (!ProcessUtils.IsProcessRunning(Locations.SollenixServiceProcessName, false))
                {
                    // With no running process there is nothing to stop, so the controller is never
                    // called.
                    Logger.Verbose(@"#StopWindowsService Sollenix process doesn't exists");
                    return;
                }
                
                //Kills the service process externally
                m_ServiceController.StopWindowsService(
                    Constants.ServiceName, 
                    Locations.SollenixToolsExecutablePath, 
                    @"service -t", 
                    m_WaitForStatusTimeout);

                // The stop call above always gets the 30-second timeout, and waitTimeout affects
                // only this wait.
                if (!isWaitForRun)
                {
                    return;
                }

                var timeout = waitTimeout == default(TimeSpan) ? m_WaitForStatusTimeout : waitTimeout;
                m_ServiceController.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so callers cannot tell whether the service stopped.
                Logger.Error("#StopWindowsService failed with exception:", ex);
            }
            finally
            {
                // Logged on every path, including the early returns and failures.
                Logger.Info("#StopWindowsService Finished");
            }
        }

        /// <inheritdoc />
        public ServiceControllerStatus WindowsServiceStatus
        {
            // Unlike IsServiceExists, this passes any exception from reading Status on to the
            // caller.
            get { return m_ServiceController.Status; }
        }
    }
}
