using System.Collections.Generic;
using Sollenix.Commons.Utils;

namespace Sollenix.Service.Helper
{
    /// <summary>
    /// <see cref="WindowsManagementService"/>
    /// </summary>
    public interface IWindowsManagementService
    {
        /// <summary>
        /// <see cref="WindowsManagementService.GetInstalledApplications"/>
        /// </summary>
        List<InstalledApplication> GetInstalledApplications();

        /// <summary>
        /// <see cref="WindowsManagementService.GetInstalledApplication"/>
        /// </summary>
        InstalledApplication GetInstalledApplication(string path);

        /// <summary>
        /// <see cref="WindowsManagementService.GetIdByPath"/>
        /// </summary>
        string GetIdByPath(string path, string name);
        /// <summary>
        /// Installed applications that are browsers. The interface has no setter, so callers only
        /// read this list and cannot replace it.
        /// </summary>
        List<InstalledApplication> Browsers { get; }
    }
}
