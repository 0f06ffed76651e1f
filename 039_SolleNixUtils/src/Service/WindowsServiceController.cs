/*
 * Controls a Windows service by running an external tool executable and by polling the
 * ServiceController API. A single ServiceController is bound to the service name given to the
 * constructor, and Status, Refresh and WaitForStatus all act on it. The start and stop methods
 * look up the named service among the installed services. They decide from its current state
 * whether to run the tool, then block in WaitForStatus until the target state is reached or the
 * timeout ends.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using System.Diagnostics;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.External;

namespace SolleNix.Utils.Service
{
    /// <summary>
    /// WindowsServiceController class
    /// </summary>
    public class WindowsServiceController : IWindowsServiceController
    {
        private readonly string _serviceName;
        /// <summary>
        /// Created once and reused for every call, so its cached status has to be refreshed before
        /// it is read.
        /// </summary>
        private readonly ServiceController _serviceController;

        /// <summary>
        /// WindowsServiceController constructor
        /// </summary>
        /// <param name="serviceName">Name of the controlled service</param>
        public WindowsServiceController(string serviceName)
        {
            _serviceName = serviceName;
            _serviceController = new ServiceController(_serviceName);
        }

        /// <summary>
        /// Service status
        /// </summary>
        public ServiceControllerStatus Status
        {
            get
            {
                // ServiceController caches the last status it read, so without this refresh the
                // property could return an old state.
                Refresh();
                return _serviceController.Status;
            }
        }

        /// <summary>
        /// Refreshes service info
        /// </summary>
        public void Refresh()
        {
            _serviceController.Refresh();
        }

        /// <summary>
        /// Waits for the service to have the status provided
        /// </summary>
        /// <param name="status">Service status to wait for</param>
        /// <param name="timeout">Waiting of the service status timeout</param>
        public void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout)
        {
            // Blocks the calling thread, and ServiceController throws a TimeoutException if the
            // status is not reached in time. The wait is on the service named in the constructor.
            _serviceController.WaitForStatus(status, timeout);
        }

        /// <summary>
        /// Starts the service
        /// </summary>
        public void StartWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout)
        {
            var services = ServiceController.GetServices();
            // The match uses case-sensitive string Equals, so a name that differs only in case
            // gives null here.
            var service = services.FirstOrDefault(x => x.ServiceName.Equals(serviceName));
            // With no matching service, service?.Status is null, which is not Running, so a
            // missing service goes on to the install path.
            if (service?.Status != ServiceControllerStatus.Running)
            {
                // A service that is already starting is only waited for, and the tool is not run
                // again.
                if (service?.Status != ServiceControllerStatus.StartPending)
                {
                    // This is true whenever the service exists, whatever its state: for example,
                    // an installed but stopped service gets "-start".
                    bool started = service != null;
                    var processInfo = new ProcessStartInfo
                    {
                        WindowStyle = ProcessWindowStyle.Hidden,
                        CreateNoWindow = true
                    };
                    if (started)
                    {
                        ProcessStartUtil.StartProcess(pathToToolsExecutable, false, processInfo, new[] { $"-start \"{serviceName}\"", args });
                        WaitForStatus(ServiceControllerStatus.Running, timeout);
                        return;
                    }
                    // This is reached only when no service matched, so the tool is asked to
                    // install the service and start it at once.
                    ProcessStartUtil.StartProcess(pathToToolsExecutable, false, processInfo, new[] { $"-install \"{serviceName}\" -startNow", args });
                    WaitForStatus(ServiceControllerStatus.Running, timeout);
                    return;
                }
                WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
        }

        /// <summary>
        /// Stops the service
        /// </summary>
        public void StopWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout)
        {
            var services = ServiceController.GetServices();
            var service = services.FirstOrDefault(x => x.ServiceName.Equals(serviceName));
            // A service that is already stopped returns at once; a missing service gives null and
            // falls through to the tool call.
            if (service?.Status != ServiceControllerStatus.Stopped)
            {
                // A service already stopping is only waited for until it reaches Stopped.
                if (service?.Status != ServiceControllerStatus.StopPending)
                {
                    bool started = service != null;
                    var processInfo = new ProcessStartInfo()
                    {
                        WindowStyle = ProcessWindowStyle.Hidden,
                        CreateNoWindow = true
                    };
                    if (started)
                    {
                        // The tool receives the stop argument, then the uninstall argument, then
                        // the caller's args.
                        ProcessStartUtil.StartProcess(pathToToolsExecutable, false, processInfo, new[] { $"-stop \"{serviceName}\"", $"-uninstall \"{serviceName}\"", args });
                        WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                        return;
                    }
                    ProcessStartUtil.StartProcess(pathToToolsExecutable, false, processInfo, new[] { $"-stop \"{serviceName}\"", $"-uninstall \"{serviceName}\"", args });
                    WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    return;
                }
                WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
        }
    }
}
