/*
 * Serves application information to the UI. Library versions are fetched once and cached in the
 * instance, while the available update version is refreshed on every request. The class can also
 * run an explicit update check and start installing the update that the update service holds.
 */
using SolleNix.Sciter.Types;
using static Sollenix.UI.ClientServiceLocator;
using Sollenix.UI.Service;
using Sollenix.UI.Sciter;
using Sollenix.Ipc.Client;

namespace SolleNix.Sciter
{
    #region Using Directives
    #endregion

    public class AppInfoService : IAppInfoService
    {
        #region

        private IClientUpdateServiceLocal m_ClientUpdateService;
        private IUiApplicationApiClient m_ApiClient;

        private AppInfo m_AppInfo;

        public AppInfoService()
        {
            this.ResolveServices();
        }

        #endregion

        #region IAppInfoService implementation

        public AppInfo GetAppInfo(EmptyValue obj)
        {
            // The library versions are requested only on the first call; later calls reuse the
            // cached AppInfo object.
            if (m_AppInfo == null)
            {
                var librariesVersions = m_ApiClient.GetLibsVersions().ToSciter<Sollenix.Global.Model.Protobuf.LibrariesVersions, SolleNix.Sciter.Types.LibrariesVersions>();
                this.m_AppInfo = new AppInfo(librariesVersions);
            }

            // Refreshed on every call. When no update is available, the value becomes an empty
            // string.
            this.m_AppInfo.UpdateVersion = this.m_ClientUpdateService.AvailableUpdate?.Version ?? string.Empty;

            return this.m_AppInfo;
        }

        public AppInfo CheckForAplicationUpdates(EmptyValue obj)
        {
            var appInfo = GetAppInfo(obj);
            // The explicit check overwrites the version that GetAppInfo just set, and a null
            // result clears it to an empty string.
            var updateInfo = m_ClientUpdateService.CheckForUpdate();
            appInfo.UpdateVersion = updateInfo?.Version ?? string.Empty;
            return appInfo;
        }

        public EmptyValue StartApplicationUpdate(EmptyValue obj)
        {
            // Passes the update service's current AvailableUpdate through unchanged, with no check
            // of its own.
            this.m_ClientUpdateService.StartUpdate(this.m_ClientUpdateService.AvailableUpdate);
            return EmptyValue.Instance;
        }

        #endregion

        #region Resolve dependencies
        private void ResolveServices()
        {
            this.m_ClientUpdateService = IoC.Resolve<IClientUpdateServiceLocal>();
            this.m_ApiClient = IoC.Resolve<IUiApplicationApiClient>();
        }

        #endregion
    }
}
