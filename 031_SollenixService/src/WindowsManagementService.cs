using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Utils;
using Sollenix.Service.Database;

namespace Sollenix.Service.Helper
{
    using Application = Sollenix.Global.Model.Protobuf.Application;

    /// <summary>
    /// The service side of the installed-applications lookup (the UI's is ClientWindowsManagementService):
    /// the browsers registered for all users, the applications the filtering routes, one application a path.
    /// </summary>
    public class WindowsManagementService : LocalWindowsManagementServiceBase, IWindowsManagementService
    {
        //Path to the browsers registered for all users
        private const string SYSTEM_BROWSERS_PATH = @"HKEY_LOCAL_MACHINE\Software\Clients\StartMenuInternet";

        private readonly IPreferencesService preferencesService;

        public WindowsManagementService(IPreferencesService preferencesService) : base(SYSTEM_BROWSERS_PATH)
        {
            this.preferencesService = preferencesService;

            IsSystemUser = true;
            FillBrowsersList();
        }

        /// <summary>
        /// The stored applications that are not removed and whose traffic is routed (as
        /// ApplicationsManagementService.GetRoutedApplications gives them, read from the same preferences).
        /// </summary>
        protected override List<Application> GetRoutedApplications()
        {
            return (preferencesService.GetApplications() ?? new List<Application>())
                .Where(application => !application.Removed && application.FilteringStatus != null && application.FilteringStatus.RouteTraffic)
                .ToList();
        }

        /// <summary>
        /// The id of the application at the path: an installed application is known by its path.
        /// </summary>
        public string GetIdByPath(string path, string name)
        {
            return GetInstalledApplication(path).Id;
        }
    }
}
