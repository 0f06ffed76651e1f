/*
 * Compares full FilteringConfiguration values. Scalar settings are checked directly, while nested
 * configurations and the filter and userscript lists go to seven comparers injected through the
 * constructor. The same comparers supply hash codes for the nested configurations, so a change in
 * how a nested type is compared changes both equality and hashing here. Each comparer is held in a
 * readonly field and reused on every call.
 */
namespace Sollenix.CoreApi.ProcessNetwork
{
    using System;
    using System.Collections.Generic;

    using SolleNix.Utils.Base.Collections;
    using SolleNix.Utils.ClassComparison;
    using SolleNix.Utils.HashUtils;

    using Sollenix.Core.Api.ProxyServer.Configs;
    using TinyMessenger;

    [SupportedVersionHash(-2031690955)]
    internal class FilteringConfigurationComparer : AdapterEqualityComparerBase<FilteringConfiguration>
    {
        /// <summary>
        /// Each of the seven fields holds the comparer for one nested configuration type and is set
        /// only in the constructor.
        /// </summary>
        private readonly IEqualityComparer<ClickedLinksInterceptionConfiguration> clickedLinksInterceptionComparer;
        private readonly IEqualityComparer<HarConfiguration> harConfigurationComparer;
        private readonly IEqualityComparer<FilterConfiguration> filterConfigurationComparer;
        private readonly IEqualityComparer<UserscriptConfiguration> userscriptConfigurationComparer;
        private readonly IEqualityComparer<SafeBrowsingConfiguration> safeBrowsingConfigurationComparer;
        private readonly IEqualityComparer<StealthModeConfiguration> stealthModeConfigurationComparer;
        private readonly IEqualityComparer<ParentalControlConfiguration> parentalControlConfigurationComparer;

        /// <summary>
        /// Parameters are stored in the order given. Each has a distinct element type, so passing
        /// an argument in the wrong slot fails to compile rather than silently comparing the wrong
        /// part.
        /// </summary>
        public FilteringConfigurationComparer(
            IEqualityComparer<ClickedLinksInterceptionConfiguration> interceptionConfigurationEqualityComparer,
            IEqualityComparer<HarConfiguration> harConfigurationEqualityComparer,
            IEqualityComparer<FilterConfiguration> filterConfigurationEqualityComparer,
            IEqualityComparer<UserscriptConfiguration> userscriptConfigurationEqualityComparer,
            IEqualityComparer<SafeBrowsingConfiguration> sbConfigurationEqualityComparer,
            IEqualityComparer<StealthModeConfiguration> stealthModeConfigurationEqualityComparer,
            IEqualityComparer<ParentalControlConfiguration> parentalControlConfigurationEqualityComparer)
        {
            this.clickedLinksInterceptionComparer = interceptionConfigurationEqualityComparer;
            this.harConfigurationComparer = harConfigurationEqualityComparer;
            this.filterConfigurationComparer = filterConfigurationEqualityComparer;
            this.userscriptConfigurationComparer = userscriptConfigurationEqualityComparer;
            this.safeBrowsingConfigurationComparer = sbConfigurationEqualityComparer;
            this.stealthModeConfigurationComparer = stealthModeConfigurationEqualityComparer;
            this.parentalControlConfigurationComparer = parentalControlConfigurationEqualityComparer;
        }

        /// <summary>
        /// The filter and userscript lists go through CollectionUtils.CollectionsEquals with the
        /// matching element comparer, so elements are judged by those comparers rather than by
        /// their own Equals. The remaining nested parts are passed to their comparers as they are.
        /// </summary>
        protected override bool EqualsInner(FilteringConfiguration first, FilteringConfiguration second)
        {
            // Five scalar fields are tested first, so configurations that differ in a flag, list
            // id or locale are rejected before any nested or list comparison runs.
            return first.AdBlockingEnabled == second.AdBlockingEnabled
                   && first.CompressHttpBody == second.CompressHttpBody
                   && first.UserFilterListId == second.UserFilterListId
                   && string.Equals(first.Locale, second.Locale)
                   && first.SollenixHeadersEnabled == second.SollenixHeadersEnabled
                   && clickedLinksInterceptionComparer.Equals(first.ClickedLinksInterceptionConfiguration, second.ClickedLinksInterceptionConfiguration)
                   && harConfigurationComparer.Equals(first.HarConfiguration, second.HarConfiguration)
                   && CollectionUtils.CollectionsEquals(first.FiltersConfigurations, second.FiltersConfigurations, filterConfigurationComparer)
                   && CollectionUtils.CollectionsEquals(first.UserscriptsConfigurations, second.UserscriptsConfigurations, userscriptConfigurationComparer)
                   && safeBrowsingConfigurationComparer.Equals(first.SafeBrowsingConfiguration, second.SafeBrowsingConfiguration)
                   && stealthModeConfigurationComparer.Equals(first.StealthModeConfiguration, second.StealthModeConfiguration)
                   && parentalControlConfigurationComparer.Equals(first.ParentalControlConfiguration, second.ParentalControlConfiguration);
        }

        /// <summary>
        /// Twelve parts are folded, each step multiplying the running value by 397 and XORing in
        /// the next. The unchecked block lets the products wrap instead of throwing.
        /// </summary>
        public override int GetHashCode(FilteringConfiguration obj)
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            unchecked
            {
                // Nested configurations hash through their comparers and add 0 when null. The two
                // lists add only their counts, so lists of equal length with different filters
                // contribute the same value. Example: ad blocking on and headers off gives 1 * 397
                // ^ 0 = 397 before the locale is mixed in.
                return ((((((((((
                    obj.AdBlockingEnabled.GetHashCode() * 397
                    ^ obj.SollenixHeadersEnabled.GetHashCode()) * 397
                    ^ (obj.Locale != null ? obj.Locale.GetHashCode() : 0)) * 397
                    ^ obj.UserFilterListId.GetHashCode()) * 397
                    ^ obj.CompressHttpBody.GetHashCode()) * 397
                    ^ (obj.ClickedLinksInterceptionConfiguration != null ? this.clickedLinksInterceptionComparer.GetHashCode(obj.ClickedLinksInterceptionConfiguration) : 0)) * 397
                    ^ (obj.HarConfiguration != null ? this.harConfigurationComparer.GetHashCode(obj.HarConfiguration) : 0)) * 397
                    ^ (obj.FiltersConfigurations != null ? obj.FiltersConfigurations.Count : 0)) * 397
                    ^ (obj.UserscriptsConfigurations != null ? obj.UserscriptsConfigurations.Count : 0)) * 397
                    ^ (obj.SafeBrowsingConfiguration != null ? this.safeBrowsingConfigurationComparer.GetHashCode(obj.SafeBrowsingConfiguration) : 0)) * 397
                    ^ (obj.StealthModeConfiguration != null ? this.stealthModeConfigurationComparer.GetHashCode(obj.StealthModeConfiguration) : 0)) * 397
                    ^ (obj.ParentalControlConfiguration != null ? this.parentalControlConfigurationComparer.GetHashCode(obj.ParentalControlConfiguration) : 0);
            }
            // ReSharper restore NonReadonlyMemberInGetHashCode
        }
    }
}
