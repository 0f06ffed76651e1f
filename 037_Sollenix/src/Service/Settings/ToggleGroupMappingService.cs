using System.Collections.Generic;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// Which filter groups the protection toggles switch off (the service's filtering configuration and the UI's
    /// filter editor ask it; written from its callers): the tracking filters group follows tracking protection
    /// (stealth mode), the annoyances group annoyance blocking, the language group language-specific filtering;
    /// groups with no toggle of their own stay on. DNS filters follow the DNS filters toggle.
    /// </summary>
    public class ToggleGroupMappingService : IToggleGroupMappingService
    {
        /// <inheritdoc />
        public HashSet<int> GetDisabledFilterGroupIds(ProtectionSettings settings)
        {
            var disabledGroupIds = new HashSet<int>();
            if (settings == null)
            {
                return disabledGroupIds;
            }

            if (!settings.IsStealthModeEnabled)
            {
                disabledGroupIds.Add(Constants.SOLLENIX_TRACKING_FILTERS_GROUP_ID);
            }

            if (!settings.IsAnnoyancesBlockingEnabled)
            {
                disabledGroupIds.Add(Constants.ANNOYANCES_GROUP_ID);
            }

            if (!settings.IsLanguageSpecificFilteringEnabled)
            {
                disabledGroupIds.Add(Constants.SOLLENIX_LANGUAGE_FILTERS_GROUP_ID);
            }

            return disabledGroupIds;
        }

        /// <inheritdoc />
        public bool IsGroupEnabled(int groupId, ProtectionSettings settings)
        {
            return !GetDisabledFilterGroupIds(settings).Contains(groupId);
        }

        /// <inheritdoc />
        public bool IsGroupEnabled(int groupId, FilterSubscriptionType subscriptionType, ProtectionSettings protectionSettings, DnsSettings dnsSettings)
        {
            if (subscriptionType == FilterSubscriptionType.Dns)
            {
                return dnsSettings?.DnsFiltersEnabled ?? false;
            }

            return IsGroupEnabled(groupId, protectionSettings);
        }
    }
}
