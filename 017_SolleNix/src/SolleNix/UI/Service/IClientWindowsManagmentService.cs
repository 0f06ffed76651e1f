using System.Collections.Generic;

using Sollenix.UI.Model;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Interface for WindowsManagmentService.
    /// </summary>    
    public interface IClientWindowsManagmentService
    {
        /// <summary>
        /// Gets list of installed applications.
        /// </summary>
        /// <returns>List of installed applications.</returns>
        List<FilteredApplicationUI> GetInstalledApplications();
    }
}
