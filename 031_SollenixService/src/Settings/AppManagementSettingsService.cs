/*
 * Keeps the app-management settings cached in memory. It loads them from the preferences store on
 * the first read and writes every assignment back to that store before replacing the cache. The
 * filter-unknown-apps flag is read and changed through that same property, so changing it is
 * persisted and logged like any other assignment.
 */
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service.Settings
{
    public class AppManagementSettingsService : IAppManagementSettingsService
    {
        private readonly IPreferencesService preferencesService;
        private AppManagementSettings appManagementSettings;

        public AppManagementSettingsService(IPreferencesService preferencesService)
        {
            this.preferencesService = preferencesService;
        }

        public AppManagementSettings AppManagementSettings
        {
            // Loads only once, but a null result from the store is not cached, so the next read
            // asks the store again.
            get => appManagementSettings ?? (appManagementSettings = preferencesService.GetAppManagementSettings());
            set
            {
                Logger.Info(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_AppManagementSettings_LogInfo, value);

                preferencesService.SaveAppManagementSettings(value);
                appManagementSettings = value;

                Logger.Info("AppManagementSettings flags set.");
            }
        }

        public bool IsFilterUnknownAppsByDefault()
        {
            return AppManagementSettings.FilterUnknownAppsByDefault;
        }

        public void SetFilterUnknownAppsByDefault(bool value)
        {
            var settings = AppManagementSettings;
            settings.FilterUnknownAppsByDefault = value;
            AppManagementSettings = settings;
        }
    }
}
