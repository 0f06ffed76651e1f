#region

using System;
using System.ServiceProcess;

#endregion

namespace Sollenix.UI.Utils {
    /// <summary>
    /// Watches a Windows service and starts or stops it by running an image with arguments
    /// (the members WindowsServiceManager implements)
    /// </summary>
    internal interface IWindowsServiceManager {
        ServiceControllerStatus Status { get; }

        void Refresh();

        void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout);

        void StartWindowsService(string serviceName, string imagePath, string arguments, TimeSpan timeout);

        void StopWindowsService(string serviceName, string imagePath, string arguments, TimeSpan timeout);
    }
}
