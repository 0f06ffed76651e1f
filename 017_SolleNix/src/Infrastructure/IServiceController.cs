/*
 * Wraps a Windows service controller: reading and refreshing its status, waiting for a given
 * status within a timeout, and starting or stopping a named service on a machine.
 */
using System;
using System.ServiceProcess;
using Sollenix.Commons.Utils;

namespace Infrastructure
{
    internal interface IServiceController
    {
       ServiceControllerStatus Status { get; }

        void Refresh();
        void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout);
        void StartWindowsService(string serviceName, string machineName, string arguments, TimeSpan timeout);
        void StopWindowsService(string serviceName, string machineName, string arguments, TimeSpan timeout);
    }
}
