using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.Settings;
using System.Collections.Generic;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// Service which is used to determine whether filter groups are enabled or not.
    /// </summary>
    public interface IToggleGroupMappingService
    {
        /// <summary>
        /// Returns list of disabled group identifiers based on the specified <paramref name="settings"/>.
        /// </summary>
        HashSet<int> GetDisabledFilterGroupIds(ProtectionSettings settings);

        /// <summary>
        /// Determines whether the specified <paramref name="groupId"/> is enabled or not.
        /// </summary>
        bool IsGroupEnabled(int groupId, ProtectionSettings settings);

        /// <summary>
        /// Determines whether the specified <paramref name="groupId"/> is enabled or not.
        /// </summary>
        bool IsGroupEnabled(
            int groupId,
            FilterSubscriptionType subscriptionType,
            ProtectionSettings protectionSettings,
            DnsSettings dnsSettings);
    }
}
