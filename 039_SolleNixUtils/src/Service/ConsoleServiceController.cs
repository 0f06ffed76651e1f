/*
 * Controls a service that runs as a plain console process, judging its state only by whether a
 * process with the service's name exists. Status repeats that lookup on each read, so Refresh has
 * nothing to update, and WaitForStatus keeps checking it until it matches or the timeout passes.
 * Without admin rights under UAC, start and stop go through ServiceHost; otherwise they launch the
 * executable directly or kill the found process. Either route then waits on the same status check.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceProcess;

namespace SolleNix.Utils.Service
{
    public class ConsoleServiceController : IWindowsServiceController
    {
        private readonly string serviceName;

        public ConsoleServiceController(string serviceName)
        {
            this.serviceName = serviceName;
        }

        /// <summary>
        /// Looks up by process name on every read; when several match, only the first is used, and
        /// null means no process is running.
        /// </summary>
        private Process Process => Process.GetProcessesByName(this.serviceName).FirstOrDefault();

        public ServiceControllerStatus Status => Process != null ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;

        public void Refresh()
        {
        }

        /// <summary>
        /// Re-checks Status on each pass with no pause and throws
        /// System.ServiceProcess.TimeoutException once elapsed time exceeds timeout.
        /// </summary>
        public void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout)
        {
            var startTime = DateTime.Now;
            while (this.Status != status)
            {
                if (DateTime.Now - startTime > timeout)
                    throw new System.ServiceProcess.TimeoutException("Timeout expired.");
            }
        }

        public void StartWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout)
        {
            var isUacEnabled = UacUtil.IsUACEnabled;
            var isAdmin = IdentityHelper.IsAdmin();
            // Only UAC on without admin rights takes the ServiceHost path, which uses the
            // passed-in serviceName, while Status uses the constructor's name.
            if (isUacEnabled && !isAdmin)
            {
                var serviceHost = new ServiceHosting.ServiceHost(serviceName, pathToToolsExecutable);
                serviceHost.StartConsoleService(args, true);
                
                this.WaitForStatus(ServiceControllerStatus.Running, timeout);
                return;
            }

            // Running is reached once a process named after the constructor's serviceName appears.
            var process = new Process
                          {
                              StartInfo =
                              {
                                  FileName = pathToToolsExecutable,
                                  Arguments = args,
                                  UseShellExecute = false,
                                  RedirectStandardOutput = true,
                                  WindowStyle = ProcessWindowStyle.Hidden,
                                  CreateNoWindow = true
                              }
                          };

            process.Start();
            this.WaitForStatus(ServiceControllerStatus.Running, timeout);
             
        }

        public void StopWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout)
        {
            var isUacEnabled = UacUtil.IsUACEnabled;
            var isAdmin = IdentityHelper.IsAdmin();
            if (isUacEnabled && !isAdmin)
            {
                var serviceHost = new ServiceHosting.ServiceHost(serviceName, pathToToolsExecutable);
                serviceHost.StopConsoleService(true);
                
                this.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                return;
            }

            // If no process exists, the wait returns at once because Status already reads Stopped.
            this.Process?.Kill();
            this.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
        }
    }
}
