/*
 * Compares CoreDefaultOverrides values across injection hosts and their addresses, safe browsing
 * timeouts and hosts, and the Crlite settings. The hash is built from the same ten fields.
 */
namespace Sollenix.CoreApi.ProcessNetwork
{
    using SolleNix.Utils.Base.Collections;
    using SolleNix.Utils.ClassComparison;
    using SolleNix.Utils.HashUtils;

    using Sollenix.Core.Api.ProxyServer.Configs;

    [SupportedVersionHash(-1652166004)]
    internal class CoreDefaultOverridesComparer : AdapterEqualityComparerBase<CoreDefaultOverrides>
    {
        /// <summary>
        /// Equality short-circuits at the first differing field, in the listed order.
        /// </summary>
        protected override bool EqualsInner(CoreDefaultOverrides first, CoreDefaultOverrides second)
        {
            // InjectionsHostIps is compared through CollectionUtils.CollectionsEquals with no
            // element comparer. The other fields use ordinal string equality or ==.
            return string.Equals(first.InjectionsHost, second.InjectionsHost)
                   && CollectionUtils.CollectionsEquals(first.InjectionsHostIps, second.InjectionsHostIps)
                   && string.Equals(first.AltInjectionsHost, second.AltInjectionsHost)
                   && first.SafebrowsingCacheEntryTimeoutSeconds == second.SafebrowsingCacheEntryTimeoutSeconds
                   && first.SafebrowsingBackoffTimeoutSeconds == second.SafebrowsingBackoffTimeoutSeconds
                   && first.CrliteRecordsUrl == second.CrliteRecordsUrl
                   && first.CrliteChannel == second.CrliteChannel
                   && first.CrliteAttachmentsUrl == second.CrliteAttachmentsUrl
                   && string.Equals(first.SafebrowsingDnsApiHost, second.SafebrowsingDnsApiHost)
                   && string.Equals(first.SafebrowsingV2ApiHost, second.SafebrowsingV2ApiHost);
        }

        public override int GetHashCode(CoreDefaultOverrides obj)
        {
            // Only the count of InjectionsHostIps enters the hash, so two address lists of the
            // same length contribute alike whatever their contents. Every other reference field
            // adds 0 when null, and the ten fields are folded by multiply-by-397 and XOR in
            // equality order.
            return ((((((((
                (obj.InjectionsHost != null ? obj.InjectionsHost.GetHashCode() : 0) * 397
                ^ (obj.InjectionsHostIps != null? obj.InjectionsHostIps.Count : 0)) * 397
                ^ (obj.AltInjectionsHost != null ? obj.AltInjectionsHost.GetHashCode() : 0)) * 397
                ^ obj.SafebrowsingCacheEntryTimeoutSeconds.GetHashCode()) * 397
                ^ obj.SafebrowsingBackoffTimeoutSeconds.GetHashCode()) * 397
                ^ (obj.CrliteRecordsUrl != null ? obj.CrliteRecordsUrl.GetHashCode() : 0)) * 397
                ^ (obj.CrliteChannel != null ? obj.CrliteChannel.GetHashCode() : 0)) * 397
                ^ (obj.CrliteAttachmentsUrl != null ? obj.CrliteAttachmentsUrl.GetHashCode() : 0)) * 397
                ^ (obj.SafebrowsingDnsApiHost != null ? obj.SafebrowsingDnsApiHost.GetHashCode() : 0)) * 397
                ^ (obj.SafebrowsingV2ApiHost != null ? obj.SafebrowsingV2ApiHost.GetHashCode() : 0);
        }
    }
}
