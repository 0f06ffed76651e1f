/*
 * Builds the browser and application lists for the UI process on top of
 * LocalWindowsManagementServiceBase, which is given the registry key of per-user browser
 * registrations. Browsers merges the entries read locally with those the service reports. Routed
 * applications come only from the service. Browser list changes reported by the base are published
 * on the hub as ClientBrowsersChangedMessage. The explicit interface methods expose the base class
 * lookups through IClientWindowsManagementService.
 */
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Wpf;
using TinyMessenger;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Ipc;
using Sollenix.Ipc.Client;
using Sollenix.UI.Events;

namespace Sollenix.UI.Service.Impl
{
    /// <inheritdoc cref="IClientWindowsManagementService"/>
    public class ClientWindowsManagementService : LocalWindowsManagementServiceBase, IClientWindowsManagementService
    {
        #region Private fields

        private readonly IUiApplicationApiClient m_ApiClient;

        private readonly ITinyMessengerHub m_Hub;

        //Path to browsers collection
        private const string USER_BROWSERS_PATH = @"HKEY_CURRENT_USER\Software\Clients\StartMenuInternet";

        #endregion

        /// <summary>Creates new client windows manager class</summary>
        public ClientWindowsManagementService(IUiApplicationApiClient apiClient, ITinyMessengerHub hub) : base(USER_BROWSERS_PATH)
        {
            m_ApiClient = apiClient;
            m_Hub = hub;

            // Set before FillBrowsersList so the initial fill already sees it as false. Filling in
            // the constructor means the list is ready once construction ends.
            IsSystemUser = false;
            FillBrowsersList();
        }

        /// <inheritdoc />
        public override List<InstalledApplication> Browsers
        {
            get
            {
                var localApps = base.Browsers;
                // Every get makes a fresh API call.
                var remoteApps = m_ApiClient.GetBrowsersApplications();

                // Union keeps local entries first and drops duplicates as judged by
                // InstalledApplication equality.
                return localApps.Union(remoteApps).ToList();
            }
        }

        /// <inheritdoc />
        protected override void OnBrowsersListChanged()
        {
            // Lets UI subscribers on the hub refresh when the base detects a browser list change.
            m_Hub.Publish(new ClientBrowsersChangedMessage());
        }

        /// <inheritdoc />
        protected override List<Application> GetRoutedApplications()
        {
            // The list comes entirely from the service, not from local data.
            return m_ApiClient.GetRoutedApplications();
        }

        /// <summary>
        /// Explicit implementation, reachable only through the interface, and it defers to the base
        /// lookup.
        /// </summary>
        List<InstalledApplication> IClientWindowsManagementService.GetInstalledApplications()
        {
            return base.GetInstalledApplications();
        }

        InstalledApplication IClientWindowsManagementService.GetInstalledApplication(string path)
        {
            return base.GetInstalledApplication(path);
        }
    }
}
