namespace Sollenix.Service.Helper.ProtocolV1
{
    // Written from its one caller, ProtocolV1SettingConfigurationParseHelper: the protocol-1 settings archive
    // keeps each filter's rules as a local file, which this reads for the migration to the filter manager.

    using Sollenix.Commons.Model.AdBlocker;
    using Sollenix.Service.AdBlocker;
    using Sollenix.Service.Models.Model.AdBlocker;

    using System.Linq;

    using FileUtils = SolleNix.Utils.Base.Files.FileUtils;

    public static class ProtocolV1FilterSubscriptionParser
    {
        /// <summary>
        /// The custom filter the meta's SubscriptionUrl (a local file) holds, with its non-empty lines as rules;
        /// null without a meta.
        /// </summary>
        public static CustomFilterParserResult ParseFromMeta(FilterSubscriptionMeta subscriptionMeta)
        {
            if (subscriptionMeta == null)
            {
                return null;
            }

            var rules = FileUtils.ReadAllLinesQuietly(subscriptionMeta.SubscriptionUrl)
                .Where(r => !string.IsNullOrEmpty(r))
                .ToList();
            var filterSubscription = new FilterSubscription(subscriptionMeta, FilterSubscriptionType.Custom) { IsCustom = true };
            return new CustomFilterParserResult(filterSubscription, rules);
        }
    }
}
