/*
 * Holds the general settings, loaded lazily from the preferences store, and applies side effects
 * on every assignment: persistence, update-channel and telemetry change handling, log level,
 * application culture, and notifications to clients and in-process subscribers. The constructor
 * forces the first load through SetLogLevel, so the log level and telemetry flag file are set up
 * at creation. The setter compares the previously cached instance with the new one, so its change
 * checks must run before the cache field is replaced.
 */
using System.Globalization;
using Sollenix.Commons.Localization;
using Localization = Sollenix.Commons.Culture.Localization;
using static Sollenix.Core.AGApi.AGCApi;
using Sollenix.CoreApi.Api;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.Database;
using Sollenix.Service.Telemetry;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc.Events;
using TinyMessenger;

namespace Sollenix.Service.Settings
{
    public class GeneralSettingsService : IGeneralSettingsService
    {
        private readonly IPreferencesService preferencesService;
        private readonly ICommunicationService communicationService;
        private readonly ICoreApi coreApi;
        private readonly ITinyMessengerHub hub;
        private readonly ITelemetryStateService telemetryStateService;
        private GeneralSettings generalSettings;

        public GeneralSettingsService(
            IPreferencesService preferencesService, 
            ICommunicationService communicationService, 
            ICoreApi coreApi, 
            ITinyMessengerHub hub,
            ITelemetryStateService telemetryStateService)
        {
            Logger.InfoStartCreating(this);

            this.preferencesService = preferencesService;
            this.communicationService = communicationService;
            this.coreApi = coreApi;
            this.hub = hub;
            this.telemetryStateService = telemetryStateService;
            
            // Reading the property here triggers LoadGeneralSettings, so constructing the service
            // reads the store and may write the telemetry flag file.
            SetLogLevel(GeneralSettings);
            
            Logger.InfoCompleteCreating(this);
        }

        public GeneralSettings GeneralSettings
        {
            get => generalSettings ?? (generalSettings = LoadGeneralSettings());
            set
            {
                Logger.Info(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_GeneralSettings_LogInfo, value);
                
                preferencesService.SaveGeneralSettings(value);
                // Both change checks receive the old cached object. They must run before the field
                // is overwritten below, or they would compare the new value with itself.
                NotifyOnUpdateChannelIfChanged(generalSettings, value);
                ActualizeTelemetryState(generalSettings, value);

                // Captured before the swap so that InformAppAboutLanguageChange can compare the
                // old and new languages.
                var previousApplicationLanguage = generalSettings?.ApplicationLanguage;

                generalSettings = value;
                
                SetLogLevel(value);
                // An empty language keeps the current culture, which is re-created from its own
                // name. A value such as "de-DE" becomes the new culture.
                Localization.ApplicationLanguage =
                    new CultureInfo(string.IsNullOrEmpty(value.ApplicationLanguage) ? Localization.ApplicationLanguage.ToString() : value.ApplicationLanguage);

                communicationService.Publish(new ServiceGeneralSettingsChangedMessage());
                
                InformAppAboutLanguageChange(previousApplicationLanguage, value?.ApplicationLanguage);
                Logger.Info("Settings set.");
            }
        }
        
        public long GetFiltersUpdatePeriod()
        {
            // Returns 0 when the settings could not be loaded.
            return GeneralSettings?.FiltersUpdatePeriod ?? 0;
        }

        private GeneralSettings LoadGeneralSettings()
        {
            var settings = preferencesService.GetGeneralSettings();
            // Passing null as the old settings makes the comparison see a change whenever the
            // loaded settings carry a telemetry value, so the flag file is written on load.
            ActualizeTelemetryState(null, settings);

            if (settings != null && string.IsNullOrEmpty(settings.ApplicationLanguage))
            {
                Logger.Warn(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_ApplicationLanguage_LogWarn, Localization.ApplicationLanguage);
                settings.ApplicationLanguage = Localization.ApplicationLanguage.ToString();
            }

            return settings;
        }

        private void ActualizeTelemetryState(GeneralSettings oldSettings, GeneralSettings newSettings)
        {
            // Value must be actualized if only telemetry flag have been changed
            if (newSettings?.IsTelemetryEnabled == oldSettings?.IsTelemetryEnabled)
            {
                Logger.Verbose(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_TelemetryAppId_LogVer);
                return;
            }

            // Null new settings count as telemetry disabled.
            var isTelemetryEnabled = newSettings?.IsTelemetryEnabled ?? false;
            Logger.Verbose(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_TelemetryFileApplying_LogVer, isTelemetryEnabled);
            telemetryStateService.SetTelemetryAppIdFlagFile(isTelemetryEnabled);
        }

        private void NotifyOnUpdateChannelIfChanged(GeneralSettings oldSettings, GeneralSettings newSettings)
        {
            // Runs on a pool thread, so the message is published asynchronously after the setter
            // returns. Nothing is sent when either side is null, for example when the store
            // returned null.
            FastThreadPool.SubmitTask(() =>
            {
                if (oldSettings == null || newSettings == null || oldSettings.UpdateChannel == newSettings.UpdateChannel)
                    return;

                Logger.Info("Update channel changed");
                hub.Publish(new ServiceUpdateChannelChangedMessage());
            });
        }

        private void InformAppAboutLanguageChange(string oldLanguage, string newLanguage)
        {
            // No message is sent when there was no previous language, or when only the letter case
            // changed, as from "en-us" to "EN-US".
            if(string.IsNullOrEmpty(oldLanguage) || oldLanguage.EqualsIgnoreCase(newLanguage))
                return;

            hub.Publish(new LanguageChangedMessage());
        }

        private void SetLogLevel(GeneralSettings settings)
        {
            // EnableTraceLogs takes precedence over DebugMode. With neither set the level is
            // Warning, and with no settings it falls back to Info.
            Logger.Level = settings == null
                ? LogLevel.Info
                : (settings.EnableTraceLogs
                    ? LogLevel.Trace
                    : (settings.DebugMode ? LogLevel.Info : LogLevel.Warning));

            // The developer-mode flag follows the level's position in the LogLevel ordering
            // relative to Info, so it is sent again on every call.
            var flagValue = Logger.Level >= LogLevel.Info;
            coreApi.SetDeveloperModeFlags(AGDeveloperModeFlags.DisableTlsRevocationChecking, flagValue);
        }
    }
}
