/*
 * Stands in for the Windows service by treating a console process as the service. It reports
 * Running while a process with the fixed name, or that name plus a suffix, exists. Start launches
 * a fixed executable from the application directory, and Stop kills the found process. The name,
 * path and argument parameters are not used.
 */
namespace Sollenix.UI.WindowsServiceControllers
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.ServiceProcess;
    using SolleNix.Utils.Base.Collections;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Utils;
    using SolleNix.Utils.Threading;
    using WindowsTools = SolleNix.Utils.Windows.WindowsTools;

    public class ConsoleServiceController : IWindowsServiceController
    {
        #region Fields

        private readonly string m_ProcessName;

        #endregion

        #region Constructors

        public ConsoleServiceController()
        {
            m_ProcessName = va.vb.am();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each read queries the process list again, so the result can differ between two calls.
        /// </summary>
        private Process ServiceProcess
        {
            get
            {
                try
                {
                    var processes1 = Process.GetProcessesByName(m_ProcessName);
                    var processes2 = Process.GetProcessesByName(m_ProcessName + va.vb.qm());
                    
                    // Both name variants are merged, so a match under either name counts.
                    var processes = CollectionUtils.JoinCollections(processes1, processes2);

                    if (processes.Count > 0)
                    {
                        // The first match is returned and the others are disposed. Ownership of
                        // the returned process passes to the caller.
                        var res = processes[0];
                        
                        for (var i = 1; i < processes.Count; i++)
                        {
                            processes[i]?.Dispose();
                        }

                        return res;
                    }
                }
                catch (Exception ex)
                {
                    // A lookup failure is logged and treated as no process, which means Stopped.
                    Logger.Error(va.vb.qN(), m_ProcessName, ex);
                }

                return null;
            }
        }

        #endregion

        /// <summary>
        /// Only two states are ever reported. There are no pending states.
        /// </summary>
        public ServiceControllerStatus Status => ServiceProcess == null ? ServiceControllerStatus.Stopped : ServiceControllerStatus.Running;

        #region Public methods

        public  void Refresh()
        {
        }

        /// <summary>
        /// The wait result is discarded. The method returns on success or once the timeout passes.
        /// </summary>
        public void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout)
        {
            ThreadingUtils.WaitFor(() => Status == status, timeout);
        }

        public void StartWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout)
        {
            if (Status == ServiceControllerStatus.Running)
            {
                return;
            }

            // The executable path is resolved against the application base directory, not the
            // given path.
            WindowsTools.ExecuteCommand(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, va.vb.qn()), va.vb.qO(), true);

            WaitForStatus(ServiceControllerStatus.Running, timeout);
        }

        public void StopWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout)
        {
            if (Status == ServiceControllerStatus.Stopped)
            {
                return;
            }
            
            // The process is looked up again here. If it exited after the status check, the
            // null-conditional call skips the kill.
            using (var process = ServiceProcess)
            {
                process?.Kill();
            }

            WaitForStatus(ServiceControllerStatus.Stopped, timeout);
        }

        #endregion
    }
}
