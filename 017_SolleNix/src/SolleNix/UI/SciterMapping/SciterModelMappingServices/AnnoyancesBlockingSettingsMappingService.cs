/*
 * Keeps the annoyance-blocking settings model for the Sciter UI in step with the annoyances and
 * protection settings storages. It adds a count of enabled filters in group 4 that are not among
 * the default annoyance filter ids. Filter subscription state updates re-run ReloadInner. Dispose
 * removes that handler.
 */
using System;
using System.Linq;
using Sollenix.UI.Sciter;
using SolleNix.Utils.Base.Logging;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.Settings;
using Sollenix.UI.Service;
using Sollenix.UI.Service.Impl;
using Sollenix.UI.SciterMapping.Consumers;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using SolleNix.Sciter.Types;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    public class AnnoyancesBlockingSettingsMappingService : SciterModelMappingServiceBase<AnnoyancesBlockingSettings>, ISciterInitReloadable, IReloadable
    {
        private readonly IClientFilterSubscriptionService m_ClientFilterSubscriptionService;

        public AnnoyancesBlockingSettingsMappingService(IConsumer<AnnoyancesBlockingSettings> consumer, IReloadableStorage<AnnoyancesSettings> annoyancesBlockingSettingsStorage,
                                                        IReloadableStorage<ProtectionSettings> protectionSettingsProvider, ITinyMessengerHub hub, IClientFilterSubscriptionService clientFilterSubscriptionService) :
            base(consumer, hub, true)
        {

            this.UseReloadableStorage(annoyancesBlockingSettingsStorage);
            this.UseReloadableStorage(protectionSettingsProvider);

            m_ClientFilterSubscriptionService = clientFilterSubscriptionService;

            // Each subscription state change triggers a full reload, including the base storages.
            m_ClientFilterSubscriptionService.FilterSubscriptionStateUpdated += ReloadInner;
        }



        protected override void ReloadInner()
        {
            // The base reload runs first, and the filter count is written over its result
            // afterwards.
            base.ReloadInner();

            var otherAnnoyancesFiltersCount = GetOtherAnnoyancesFiltersCount();

            ReplaceValue(nextValue =>
            {
                nextValue.OtherAnnoyancesFiltersCount = otherAnnoyancesFiltersCount;
            });
        }


        private int GetOtherAnnoyancesFiltersCount()
        {
            // For example, an enabled group-4 filter whose id is not in
            // DEFAULT_ANNOYANCES_FILTER_IDS adds one. A default id adds nothing and is logged at
            // trace level.
            return m_ClientFilterSubscriptionService.GetInstalledFilterSubscriptionsFromService(FilterSubscriptionType.Standard)
                .Count(IsFilterEnabledOtherAnnoyance);
        }


        private bool IsFilterEnabledOtherAnnoyance(Model.FilterSubscriptionUI filter)
        {
            if (!filter.IsEnabled) return false;

            // FilterSubscriptionGroup must be non-null, since it is read without a check.
            if (filter.FilterSubscriptionGroup.GroupId != 4) return false;

            if (Constants.DEFAULT_ANNOYANCES_FILTER_IDS.Contains(filter.FilterId))
            {
                Logger.Trace($"AnnoyancesBlockingSettingsMappingService.IsFilterEnabledOtherAnnoyance(): Excluded annoyancesFilter = '{filter.FilterId}'");

                return false;
            }

            return true;
        }

        public override void Dispose()
        {
            base.Dispose();

            // Detaches the reload handler so the subscription service no longer calls into this
            // instance.
            m_ClientFilterSubscriptionService.FilterSubscriptionStateUpdated -= ReloadInner;
        }
    }
}
