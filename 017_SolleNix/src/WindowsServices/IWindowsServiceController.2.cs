/*
 * Abstracts control of a Windows service: reading and refreshing its status, waiting for a given
 * status within a timeout, and starting or stopping a service named by service and machine.
 */
using System;
using System.ServiceProcess;

namespace WindowsServices
{
    internal interface IWindowsServiceController
    {
        ServiceControllerStatus Status { get; }

        void Refresh();

        void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout);

        void StartWindowsService(string serviceName, string machineName, string commandLine, TimeSpan timeout);

        void StopWindowsService(string serviceName, string machineName, string commandLine, TimeSpan timeout);
    }
}
