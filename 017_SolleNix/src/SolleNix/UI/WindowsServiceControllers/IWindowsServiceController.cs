/*
 * Abstraction over one Windows service's state, with start and stop operations driven by an
 * external command followed by a bounded wait.
 */
using System;
using System.ServiceProcess;

namespace Sollenix.UI.WindowsServiceControllers
{
    internal interface IWindowsServiceController
    {
        ServiceControllerStatus Status { get; }

        void Refresh();
        void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout);

        void StartWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout);
        void StopWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout);
    }
}
