/*
 * Builds the annoyances page model from the stored annoyances flags, and maps it back. The forward
 * direction calls the API client once for user consent items and once for all filter
 * subscriptions, then keeps the subscriptions with GroupId 4. It fills five categories the same
 * way: Enabled comes from the source flag, Consented from the consent item for one fixed filter
 * id, and Filters holds that subscription mapped through the injected filter mapper. The
 * other-annoyances category also takes in every installed subscription of that group that is
 * outside Constants.DEFAULT_ANNOYANCES_FILTER_IDS. The reverse direction reads only the Enabled
 * flags back.
 */
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.HashUtils;

namespace Sollenix.UI.SciterMapping.Mapping
{
    /// <summary>
    /// Maps <see cref="AnnoyancesSettings"/> to <see cref="AnnoyancesBlockingSettings"/>.
    /// </summary>
    [SupportedVersionHash(767876523)]
    [CreatesMappingFor(typeof(AnnoyancesBlockingSettings), typeof(AnnoyancesFiltersConsentSettings))]
    public class AnnoyancesSettingsToAnnoyancesBlockingSettingsMapper : MapperBase<AnnoyancesSettings, AnnoyancesBlockingSettings>
    {
        private readonly IUiApplicationApiClient m_ApiClient;
        /// <summary>
        /// Turns each chosen FilterSubscription into the AnnoyancesFilter that is added to a
        /// category's Filters list. Both PopulateFilters and PopulateAdditionalFilters use it.
        /// </summary>
        private readonly IMapper<FilterSubscription, AnnoyancesFilter> m_FilterSubscriptionToAnnoyancesFilterMapper;

        /// <summary>
        /// Constructor
        /// </summary>
        public AnnoyancesSettingsToAnnoyancesBlockingSettingsMapper(
            IUiApplicationApiClient apiClient,
            IMapper<FilterSubscription, AnnoyancesFilter> filterSubscriptionToAnnoyancesFilterMapper)
        {
            m_ApiClient = apiClient;
            m_FilterSubscriptionToAnnoyancesFilterMapper = filterSubscriptionToAnnoyancesFilterMapper;
        }

        /// <inheritdoc />
        protected override void MapInternal(AnnoyancesSettings source, AnnoyancesBlockingSettings target)
        {
            // Runs the base mapping first, so any value it writes to the members assigned below is
            // replaced by those assignments.
            base.MapInternal(source, target);

            // Fetched once and shared by every GetFilterConsent call below. It may be null, which
            // GetFilterConsent treats as no consent.
            var consentItems = m_ApiClient.GetFilterUserConsentItems();

            var filters = m_ApiClient.GetAllFilterSubscriptions();
            // If the client returns null, annoyancesFilters stays null. PopulateFilters then logs
            // a warning for each category, and GetAdditionalAnnoyancesFilters yields an empty
            // list.
            var annoyancesFilters = filters?.Where(f => f.GroupId == 4).ToList();

            // Computed before the categories because BlockOtherAnnoyances needs it both for its
            // Consented value and for its Filters list.
            var additionalAnnoyancesFilters = GetAdditionalAnnoyancesFilters(annoyancesFilters);

            // A new AnnoyancesFilters is created on each mapping, so PopulateFilters adds to an
            // empty list and remapping the same target does not pile up filters.
            target.BlockCookieNotices = new AnnoyancesFiltersConsentSettings
            {
                Enabled = source.BlockCookieNotices,
                Consented = GetFilterConsent(consentItems, 18),
                Filters = new AnnoyancesFilters()
            };
            PopulateFilters(target.BlockCookieNotices, annoyancesFilters, 18);

            target.BlockPopups = new AnnoyancesFiltersConsentSettings
            {
                Enabled = source.BlockPopups,
                Consented = GetFilterConsent(consentItems, 19),
                Filters = new AnnoyancesFilters()
            };
            PopulateFilters(target.BlockPopups, annoyancesFilters, 19);

            target.BlockMobileAppBanners = new AnnoyancesFiltersConsentSettings
            {
                Enabled = source.BlockMobileAppBanners,
                Consented = GetFilterConsent(consentItems, 20),
                Filters = new AnnoyancesFilters()
            };
            PopulateFilters(target.BlockMobileAppBanners, annoyancesFilters, 20);

            target.BlockWidgets = new AnnoyancesFiltersConsentSettings
            {
                Enabled = source.BlockWidgets,
                Consented = GetFilterConsent(consentItems, 22),
                Filters = new AnnoyancesFilters()
            };
            PopulateFilters(target.BlockWidgets, annoyancesFilters, 22);

            // Consented needs agreement for filter 21 and for every additional filter. With no
            // additional filters, All returns true and filter 21 alone decides. Example: filter 21
            // is agreed and one extra filter has no consent item, which gives false.
            target.BlockOtherAnnoyances = new AnnoyancesFiltersConsentSettings
            {
                Enabled = source.BlockOtherAnnoyances,
                // BlockOtherAnnoyances has many additional filters that we need to take into account
                Consented = GetFilterConsent(consentItems, 21) &&
                            AreAllFiltersConsented(consentItems, additionalAnnoyancesFilters),
                Filters = new AnnoyancesFilters()
            };

            // Filter 21 goes first in the list, followed by the additional filters in subscription
            // order.
            PopulateFilters(target.BlockOtherAnnoyances, annoyancesFilters, 21);
            // populate additional filters for the BlockOtherAnnoyances group
            PopulateAdditionalFilters(target.BlockOtherAnnoyances, additionalAnnoyancesFilters);

            // Only Enabled is set here, taken from BlockSocialButtons, while Consented and Filters
            // keep the defaults of a new object. The reverse mapping writes this flag back to
            // BlockSocialButtons.
            target.BlockSupportChatsAndAssistantWindows = new AnnoyancesFiltersConsentSettings
            {
                Enabled = source.BlockSocialButtons,
            };
        }

        /// <summary>
        /// Returns IsUserAgreed of the first consent item with the given FilterId. A null list or
        /// no matching item gives false, so missing data reads as not consented.
        /// </summary>
        private bool GetFilterConsent(List<FilterUserConsent> consentItems, int filterId)
        {
            var filterConsent = consentItems?.FirstOrDefault(c => c.FilterId == filterId);

            if (filterConsent == null)
            {
                return false;
            }

            return filterConsent.IsUserAgreed;
        }

        /// <summary>
        /// Populates the Filters collection with the annoyances filter that has the specified filter id.
        /// </summary>
        private void PopulateFilters(
            AnnoyancesFiltersConsentSettings consentSettings,
            List<FilterSubscription> annoyancesFilters,
            int filterId)
        {
            // The first subscription with the id wins, and a null list acts like no match.
            var filter = annoyancesFilters?.FirstOrDefault(f => f.FilterId == filterId);

            if (filter == null)
            {
                // A missing filter is logged and skipped, which leaves this category's Filters
                // list empty instead of failing the whole mapping.
                Logger.Warn("Could not find filter with filter id {0}", filterId);
                return;
            }

            var annoyancesFilter = m_FilterSubscriptionToAnnoyancesFilterMapper.Map(filter);

            consentSettings.Filters.Filters.Add(annoyancesFilter);
        }

        /// <summary>
        /// Keeps installed subscriptions whose FilterId is not in
        /// Constants.DEFAULT_ANNOYANCES_FILTER_IDS. It returns an empty list instead of null, so
        /// callers can iterate and call All without checks.
        /// </summary>
        private static List<FilterSubscription> GetAdditionalAnnoyancesFilters(List<FilterSubscription>? annoyancesFilters)
        {
            return annoyancesFilters?.Where(f =>
                       f.IsInstalled && !Constants.DEFAULT_ANNOYANCES_FILTER_IDS.Contains(f.FilterId)).ToList()
                   ?? new List<FilterSubscription>();
        }

        /// <summary>
        /// Checks if all filters are consented
        /// </summary>
        private bool AreAllFiltersConsented(List<FilterUserConsent>? consentItems, List<FilterSubscription> filters)
        {
            // Each filter does its own linear search over consentItems, and All stops at the first
            // filter without agreement.
            return filters.All(f => GetFilterConsent(consentItems, f.FilterId));
        }

        /// <summary>
        /// Populates the Filters collection for additional filters.
        /// </summary>
        private void PopulateAdditionalFilters(
            AnnoyancesFiltersConsentSettings consentSettings,
            List<FilterSubscription> additionalFilters)
        {
            // Adds every additional filter without a lookup, so their order in
            // BlockOtherAnnoyances follows the subscription list.
            foreach (var filter in additionalFilters)
            {
                var annoyancesFilter = m_FilterSubscriptionToAnnoyancesFilterMapper.Map(filter);
                consentSettings.Filters.Filters.Add(annoyancesFilter);
            }
        }

        /// <inheritdoc />
        protected override void MapInternal(AnnoyancesBlockingSettings source, AnnoyancesSettings target)
        {
            base.MapInternal(source, target);

            // A null category in the UI model maps to false instead of throwing. Only Enabled
            // flags travel back, because Consented and Filters have no place in
            // AnnoyancesSettings.
            target.BlockCookieNotices = source.BlockCookieNotices?.Enabled ?? false;
            target.BlockPopups = source.BlockPopups?.Enabled ?? false;
            target.BlockMobileAppBanners = source.BlockMobileAppBanners?.Enabled ?? false;
            target.BlockWidgets = source.BlockWidgets?.Enabled ?? false;
            target.BlockOtherAnnoyances = source.BlockOtherAnnoyances?.Enabled ?? false;
            target.BlockSocialButtons = source.BlockSupportChatsAndAssistantWindows?.Enabled ?? false;
        }
    }
}
