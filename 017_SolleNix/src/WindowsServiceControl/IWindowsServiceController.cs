/*
 * Internal abstraction over Windows service control: read or refresh status, wait for a status
 * within a timeout, and start or stop a named service on a machine.
 */
using System;
using System.ServiceProcess;

namespace WindowsServiceControl
{
    internal interface IWindowsServiceController
    {
        ServiceControllerStatus Status { get; }
        void Refresh();
        void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout);
        void StartWindowsService(string serviceName, string machineName, string arguments, TimeSpan timeout);
        void StopWindowsService(string serviceName, string machineName, string arguments, TimeSpan timeout);
    }
}
