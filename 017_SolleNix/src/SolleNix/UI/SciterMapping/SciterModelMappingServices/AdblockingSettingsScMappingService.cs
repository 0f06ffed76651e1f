/*
 * Builds the ad-blocking settings model for the Sciter UI from three sources: the protection
 * settings storage, a user preference for OS ads, and a count of extra installed filters. The
 * constructor registers the general and protection settings storages with the base class. It also
 * hooks filter-subscription state updates to ReloadInner, so the count is recomputed whenever
 * subscriptions change. ReloadInner reads every source first, then writes them into the next value
 * with ReplaceValue, and only then calls the base reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using SolleNix.Utils.Base.Logging;
using Sollenix.Global.Model.Settings;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using Sollenix.UI.Service.Impl;
using Sollenix.UI.SciterMapping.Consumers;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using SolleNix.Sciter.Types;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    public class AdblockingSettingsScMappingService : SciterModelMappingServiceBase<AdblockingSettings>, ISciterInitReloadable, IReloadable
    {
        private readonly IClientFilterSubscriptionService m_ClientFilterSubscriptionService;
        private readonly IClientFilterSubscriptionService m_FilterSubscriptionService;
        private readonly IClientUserPreferencesService m_ClientUserPreferencesService;
        private readonly IReloadableStorage<ProtectionSettings> m_ProtectionSettingsStorage;
        
        /// <summary>
        /// Filter ids left out of the "other filters" count: the user filter id plus ids 2 and 10.
        /// A subscription with any of these ids never counts, even if it meets every other
        /// condition in IsOtherFilter.
        /// </summary>
        private readonly List<int> DISPLAYED_ON_UI_ADBLOCKING_SETTINGS_FILTERS = new List<int> { RustConstants.UserFilterId, 2, 10 };

        public AdblockingSettingsScMappingService(IConsumer<AdblockingSettings> consumer, IReloadableStorage<GeneralSettings> generalSettingsProvider, IReloadableStorage<ProtectionSettings> protectionSettingsProvider, IClientFilterSubscriptionService clientFilterSubscriptionService, ITinyMessengerHub hub, IClientUserPreferencesService clientUserPreferencesService, IClientFilterSubscriptionService filterSubscriptionService) : base(consumer, hub, true)
        {
            this.UseReloadableStorage(generalSettingsProvider);
            this.UseReloadableStorage(protectionSettingsProvider);

            m_ProtectionSettingsStorage = protectionSettingsProvider;
            m_ClientFilterSubscriptionService = clientFilterSubscriptionService;
            m_ClientUserPreferencesService = clientUserPreferencesService;
            m_FilterSubscriptionService = filterSubscriptionService;

            // Each subscription state change re-runs the whole reload, not just the filter count.
            m_FilterSubscriptionService.FilterSubscriptionStateUpdated += ReloadInner;
        }
        
        protected override void ReloadInner()
        {
            // All values are fetched before ReplaceValue, so the update lambda only copies values
            // that are already in hand.
            var protectionSettings = m_ProtectionSettingsStorage.GetValue();
            var isBlockOsAdsEnabled = m_ClientUserPreferencesService.IsBlockOsAdsEnabled;

            var otherAdblockingFiltersCount = GetOtherAdblockingFiltersCount();

            ReplaceValue(nextValue =>
            {
                nextValue.BasicProtectionEnabled = protectionSettings.BasicProtectionEnabled;
                nextValue.UserRulesEnabled = protectionSettings.UserRulesEnabled;
                nextValue.BlockSearchAdsAndSelfPromotion = protectionSettings.BlockSearchAdsAndSelfPromotion;
                nextValue.DisabledOsAds = isBlockOsAdsEnabled;
                nextValue.AdblockingFiltersCount = otherAdblockingFiltersCount;
            });

            // The base reload runs after this class's fields have been written into the next
            // value.
            base.ReloadInner();
        }


        private int GetOtherAdblockingFiltersCount()
        {
            // Counts installed Standard subscriptions that pass IsOtherFilter. For example, an
            // enabled Standard filter with id 5 in group 1 counts. The same filter with id 2, or
            // in group 3, or disabled, does not.
            return m_ClientFilterSubscriptionService.GetInstalledFilterSubscriptionsFromService(FilterSubscriptionType.Standard)
                .Count(IsOtherFilter);
        }


        /// <summary>
        /// Every check must pass for a subscription to count. The first failing check returns
        /// false.
        /// </summary>
        private bool IsOtherFilter(FilterSubscriptionUI filterSubscription)
        {
            if (!filterSubscription.IsEnabled) return false;

            if (filterSubscription.Type != FilterSubscriptionType.Standard) return false;

            if (DISPLAYED_ON_UI_ADBLOCKING_SETTINGS_FILTERS.Contains(filterSubscription.FilterId)) return false;

            // FilterSubscriptionGroup is read with no null check, so each subscription must have a
            // group.
            if (filterSubscription.FilterSubscriptionGroup.GroupId != 1) return false;

            return true;
        }
    }
}
