using System.Collections.Generic;
using Sollenix.Commons.Utils;
using SolleNix.Utils.Windows.Models;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// UI's windows management service.
    /// </summary>
    public interface IClientWindowsManagementService
    {
        /// <summary>
        /// Avaliable browsers.
        /// </summary>
        List<InstalledApplication> Browsers { get; }

        /// <summary>
        /// Get all installed applications.
        /// </summary>
        List<InstalledApplication> GetInstalledApplications();

        /// <summary>
        /// Return the installed application.
        /// </summary>
        /// <param name="path">Executable path.</param>
        InstalledApplication GetInstalledApplication(string path);

        /// <summary>
        /// Add the running applications.
        /// </summary>
        /// <param name="applications">Running applications.</param>
        void AddRunningApplications(List<IInstalledApplication> applications);
    }
}
