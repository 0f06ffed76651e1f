/*
 * Builds the UI regional filters model from protection settings and from the regions list held by
 * the regions list service. ReloadInner puts two protection-settings flags and the current regions
 * list into a single replacement. After that, the base remaps the storage and raises Reloaded. A
 * regions-list message refreshes only the list, and a change in filter subscription state runs
 * ReloadInner again.
 */
using SolleNix.Sciter.Types;
using Sollenix.Global.Model.Settings;
using Sollenix.UI.Events;
using Sollenix.UI.Service;
using Sollenix.UI.Service.Impl;
using Sollenix.UI.SciterMapping.Consumers;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    public class RegionalFiltersSettingsScMappingService : SciterModelMappingServiceBase<RegionalFiltersSettings>, ISciterInitReloadable, IReloadable
    {
        /// <summary>
        /// Kept in addition to the base registration so that ReloadInner can read the flags
        /// directly.
        /// </summary>
        private readonly IReloadableStorage<ProtectionSettings> m_ProtectionSettingsStorage;

        #region Dependencies

        private readonly IClientRegionsListService m_RegionsListService;
        private readonly IClientFilterSubscriptionService m_FilterSubscriptionService;

        #endregion

        #region MessengerTokens

        /// <summary>
        /// Held only so that the hub subscription can be disposed in Dispose.
        /// </summary>
        private readonly TinyMessageSubscriptionToken m_ClientRegionsListChangedMessageToken;

        #endregion

        public RegionalFiltersSettingsScMappingService(
            IConsumer<RegionalFiltersSettings> consumer,
            IReloadableStorage<ProtectionSettings> protectionSettingsProvider,
            IClientRegionsListService regionsListService,
            IClientFilterSubscriptionService filterSubscriptionService,
            ITinyMessengerHub hub) : base(consumer, hub)
        {
            UseReloadableStorage(protectionSettingsProvider);

            m_ProtectionSettingsStorage = protectionSettingsProvider;
            m_RegionsListService = regionsListService;
            m_FilterSubscriptionService = filterSubscriptionService;

            m_ClientRegionsListChangedMessageToken = hub.Subscribe<ClientRegionsListChangedMessage>(OnRegionsListUpdated);
            // ReloadInner is called directly, so this path runs without the lock that Reload takes
            // and does not set the base's initial-reload signal.
            m_FilterSubscriptionService.FilterSubscriptionStateUpdated += ReloadInner;
        }

        private void OnRegionsListUpdated(ClientRegionsListChangedMessage b)
        {
            // Only the regions list is refreshed here; no Reloaded notification is raised.
            ReplaceValue(
                nextValue =>
                {
                    ReloadRegionsList(nextValue);
                });
        }

        private void ReloadRegionsList(RegionalFiltersSettings target)
        {
            // Assigns whatever list the service holds at this moment.
            target.RegionalLists = m_RegionsListService.RegionsList;
        }

        protected override void ReloadInner()
        {
            // Read once before ReplaceValue, so both flags come from the same settings object.
            var protectionSettings = m_ProtectionSettingsStorage.GetValue();
            ReplaceValue(
                nextValue =>
                    {
                        nextValue.Enabled = protectionSettings.IsLanguageSpecificFilteringEnabled;
                        nextValue.AutoDetectRegionalList = protectionSettings.IsLanguagesFiltersAutoDetectionEnabled;
                        ReloadRegionsList(nextValue);
                    });
            // The base then runs the storage reload action, which maps the protection settings
            // again unless a save is pending, and raises Reloaded.
            base.ReloadInner();
        }

        public override void Dispose()
        {
            m_FilterSubscriptionService.FilterSubscriptionStateUpdated -= ReloadInner;
            // Releases the hub subscription before the base unhooks the storage.
            m_ClientRegionsListChangedMessageToken?.Dispose();
            base.Dispose();
        }
    }
}
