using System;
using System.ServiceProcess;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Interface of the Windows service wrapper.
    /// </summary>
    public interface IClientWindowsService
    {
        /// <summary>
        /// Starts service
        /// </summary>
        /// <remarks>
        /// We can start service in OS state with restricted capabilities. 
        /// WorkingDirectory will be setted before start in AppInit::SetCurrentDirectoryToAppDirectory
        /// </remarks>
        /// <param name="waitForRun">Minimize waiting time to run. TRUE - wait for run and prevent runtime exceptions</param>
        /// <param name="waitForRunTimeout">Timeout to waiting for run service</param>
        void StartWindowsService(bool waitForRun, TimeSpan waitForRunTimeout);

        /// <summary>
        /// Stops service
        /// </summary>
        /// <param name="waitForRun">Minimize waiting time to run. TRUE - wait for stop and prevent runtime exceptions</param>
        /// <param name="waitForRunTimeout">Timeout to waiting for run service</param>
        void StopWindowsService(bool waitForRun, TimeSpan waitForRunTimeout);
        
        /// <summary>
        /// Checks the existense of the service in system
        /// </summary>
        bool IsServiceExists { get; }
        
        /// <summary>
        /// Service's status.
        /// </summary>
        ServiceControllerStatus WindowsServiceStatus { get; }
    }
}
