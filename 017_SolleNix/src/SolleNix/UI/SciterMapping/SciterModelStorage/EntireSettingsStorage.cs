/*
 * Presents every Sciter settings section as one EntireSettings object. Reads and writes are spread
 * across per-section mapping services and the client settings service. GetValue gathers each
 * section into a new object. SaveValue writes each section back in a fixed order. Both run under
 * one lock, so reads and writes made through this instance do not interleave. Tracking protection
 * settings are two properties on the client settings service rather than a storage of their own.
 */
using Sollenix.Commons.Mapping;
using Sollenix.UI.Events;
using Sollenix.UI.Service;
using Sollenix.UI.Service.Impl;
using SolleNix.Sciter.Types;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;

namespace Sollenix.UI.SciterMapping.SciterModelStorage
{
    // 018's namespace Sollenix.UI.ExtensionsSettings would hide the Sciter type
    using ExtensionsSettings = SolleNix.Sciter.Types.ExtensionsSettings;

    /// <summary>
    /// Aggregate storage with one field per settings section. Each field is typed as an IStorage of
    /// that section.
    /// </summary>
    [CreatesMappingFor(typeof(EntireSettings))]
    public class EntireSettingsStorage : IStorage<EntireSettings>
    {
        private readonly IStorage<AdblockingSettings> m_AdblockingSettingsStorage;
        private readonly IStorage<ApplicationSettings> m_ApplicationSettingsStorage;
        private readonly IStorage<BrowsingSecuritySettings> m_BrowsingSecuritySettingsStorage;
        private readonly IStorage<NetworkSettings> m_NetworkSettingsStorage;
        private readonly IStorage<ParentalControlSettings> m_ParentalControlSettingsStorage;
        private readonly IStorage<ExtensionsSettings> m_ExtensionsSettingsStorage;
        private readonly IStorage<RegionalFiltersSettings> m_RegionalFiltersSettingsStorage;
        private readonly IClientSettingsService m_ClientSettingsService;
        private readonly IStorage<AnnoyancesBlockingSettings> m_AnnoyancesBlockingSettingsStorage;
        /// <summary>
        /// Guards GetValue and SaveValue only. Calls made directly on the section storages are not
        /// covered by this lock.
        /// </summary>
        private readonly object m_SyncRoot = new object();


        /// <summary>
        /// Each IMappingService parameter is stored as an IStorage, so every mapping service here
        /// also acts as a storage of its section. The annoyances parameter is a mapping service
        /// despite its name.
        /// </summary>
        public EntireSettingsStorage(IMappingService<AdblockingSettings> adblockingSettingsMappingService, IMappingService<ApplicationSettings> applicationSettingsMappingService, IMappingService<BrowsingSecuritySettings> browsingSecuritySettingsMappingService, IMappingService<NetworkSettings> networkSettingsMappingService, IMappingService<ParentalControlSettings> parentalControlSettingsMappingService, IMappingService<ExtensionsSettings> extensionsSettingsMappingService, IClientSettingsService clientSettingsService, IMappingService<AnnoyancesBlockingSettings> annoyancesBlockingSettingsStorage, IMappingService<RegionalFiltersSettings> regionalFiltersSettingsMappingService)
        {
            m_AdblockingSettingsStorage = adblockingSettingsMappingService;
            m_ApplicationSettingsStorage = applicationSettingsMappingService;
            m_BrowsingSecuritySettingsStorage = browsingSecuritySettingsMappingService;
            m_NetworkSettingsStorage = networkSettingsMappingService;
            m_ParentalControlSettingsStorage = parentalControlSettingsMappingService;
            m_ExtensionsSettingsStorage = extensionsSettingsMappingService;
            m_ClientSettingsService = clientSettingsService;
            m_AnnoyancesBlockingSettingsStorage = annoyancesBlockingSettingsStorage;
            m_RegionalFiltersSettingsStorage = regionalFiltersSettingsMappingService;
        }


        public EntireSettings GetValue()
        {
            lock (m_SyncRoot)
            {
                // Returns a new object on each call. Each section is whatever its source returns
                // at that moment, and tracking protection is read straight from the client
                // settings properties.
                return new EntireSettings
                {
                    AdblockingSettings = m_AdblockingSettingsStorage.GetValue(),
                    ApplicationSettings = m_ApplicationSettingsStorage.GetValue(),
                    BrowserSecuritySettings = m_BrowsingSecuritySettingsStorage.GetValue(),
                    NetworkSettings = m_NetworkSettingsStorage.GetValue(),
                    ParentalControlSettings = m_ParentalControlSettingsStorage.GetValue(),
                    ExtensionsSettings = m_ExtensionsSettingsStorage.GetValue(),
                    CustomTrackingProtectionSettings = m_ClientSettingsService.TrackingProtectionSettingsCustomPreset,
                    GeneralTrackingProtectionSettings = m_ClientSettingsService.GeneralTrackingProtectionSettings,
                    AnnoyancesBlockingSettings = m_AnnoyancesBlockingSettingsStorage.GetValue(),
                    RegionalFiltersSettings = m_RegionalFiltersSettingsStorage.GetValue()
                };
            }
        }


        public void SaveValue(EntireSettings value)
        {
            lock (m_SyncRoot)
            {
                // A null value throws here before any section is saved. If one save throws, the
                // sections saved before it stay saved, and the later ones are not written.
                m_AdblockingSettingsStorage.SaveValue(value.AdblockingSettings);
                m_ApplicationSettingsStorage.SaveValue(value.ApplicationSettings);
                m_BrowsingSecuritySettingsStorage.SaveValue(value.BrowserSecuritySettings);
                m_NetworkSettingsStorage.SaveValue(value.NetworkSettings);
                m_ParentalControlSettingsStorage.SaveValue(value.ParentalControlSettings);
                m_ExtensionsSettingsStorage.SaveValue(value.ExtensionsSettings);
                // The two tracking protection sections are assigned as properties on the client
                // settings service, not saved through a storage.
                m_ClientSettingsService.TrackingProtectionSettingsCustomPreset = value.CustomTrackingProtectionSettings;
                m_ClientSettingsService.GeneralTrackingProtectionSettings = value.GeneralTrackingProtectionSettings;
                m_AnnoyancesBlockingSettingsStorage.SaveValue(value.AnnoyancesBlockingSettings);
                m_RegionalFiltersSettingsStorage.SaveValue(value.RegionalFiltersSettings);
            }
        }

        public void Dispose()
        {
            // Disposes the adblocking, application, browsing security, network, parental control,
            // extensions and regional storages, each with a null-conditional call. The client
            // settings service is not disposed here.
            m_AdblockingSettingsStorage?.Dispose();
            m_ApplicationSettingsStorage?.Dispose();
            m_BrowsingSecuritySettingsStorage?.Dispose();
            m_NetworkSettingsStorage?.Dispose();
            m_ParentalControlSettingsStorage?.Dispose();
            m_ExtensionsSettingsStorage?.Dispose();
            m_RegionalFiltersSettingsStorage?.Dispose();
        }
    }
}
