/*
 * Contract for a Windows service controller: read its status, refresh it, wait for a status until
 * a timeout, and start or stop a named service given a tools executable path, arguments and a
 * timeout.
 */
using System;
using System.ServiceProcess;

namespace SolleNix.Utils.Service
{
    public interface IWindowsServiceController
    {
        ServiceControllerStatus Status { get; }

        void Refresh();

        void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout);

        void StartWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout);

        void StopWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout);
    }
}
