/*
 * Compares DriverConfiguration values across ten fields: the enable flag, mode and type, localhost
 * and IP range filtering, local API redirection, DNS proxy ports and process id, and two address
 * collections. The hash is folded from the same ten fields.
 */
namespace Sollenix.CoreApi.ProcessNetwork
{
    using SolleNix.Utils.Base.Collections;
    using SolleNix.Utils.ClassComparison;
    using SolleNix.Utils.HashUtils;

    using Sollenix.CoreApi.Driver.Configuration;

    [SupportedVersionHash(-399134375)]
    internal class DriverConfigurationComparer : AdapterEqualityComparerBase<DriverConfiguration>
    {
        /// <summary>
        /// Scalar fields come first, so a mismatch there skips the collection comparisons.
        /// </summary>
        protected override bool EqualsInner(DriverConfiguration first, DriverConfiguration second)
        {
            // DnsProxyPorts goes through object.Equals, so its own Equals override decides. The
            // two collections go through CollectionUtils.CollectionsEquals.
            return first.IsEnabled == second.IsEnabled
                   && first.DriverMode == second.DriverMode
                   && first.DriverType == second.DriverType
                   && first.FilterLocalhost == second.FilterLocalhost
                   && first.ExcludeIpRangesEnabled == second.ExcludeIpRangesEnabled
                   && first.IsLocalApiRedirected == second.IsLocalApiRedirected
                   && object.Equals(first.DnsProxyPorts, second.DnsProxyPorts)
                   && first.DnsProxyProcessId == second.DnsProxyProcessId
                   && CollectionUtils.CollectionsEquals(first.LocalApiHostIpAddresses, second.LocalApiHostIpAddresses)
                   && CollectionUtils.CollectionsEquals(first.ExcludedIpRanges, second.ExcludedIpRanges);
        }

        /// <summary>
        /// The collections add only their counts, and null references add 0. There is no unchecked
        /// block, so overflow behaviour of the multiply-by-397 steps follows the project's checking
        /// setting.
        /// </summary>
        public override int GetHashCode(DriverConfiguration obj)
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            return ((((((((
                obj.IsEnabled.GetHashCode() * 397
                ^ obj.DriverMode.GetHashCode()) * 397
                ^ obj.DriverType.GetHashCode()) * 397
                ^ obj.FilterLocalhost.GetHashCode()) * 397
                ^ obj.ExcludeIpRangesEnabled.GetHashCode()) * 397
                ^ obj.IsLocalApiRedirected.GetHashCode()) * 397
                ^ (obj.DnsProxyPorts != null ? obj.DnsProxyPorts.GetHashCode() : 0)) * 397
                ^ obj.DnsProxyProcessId.GetHashCode()) * 397
                ^ (obj.LocalApiHostIpAddresses != null ? obj.LocalApiHostIpAddresses.Count : 0)) * 397
                ^ (obj.ExcludedIpRanges != null ? obj.ExcludedIpRanges.Count : 0);
            // ReSharper restore NonReadonlyMemberInGetHashCode
        }
    }
}
