/*
 * Compares CoreDefaultOverrides values on two injection hosts, two safebrowsing timeouts in
 * seconds and two safebrowsing API hosts, and hashes the same six members.
 */
using Sollenix.Core.Api.ProxyServer.Configs;
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;

namespace Sollenix.CoreApi.AdapterClassComparison
{
    [SupportedVersionHashAttribute(6)]
    internal class CoreDefaultOverridesEqualityComparer : AdapterEqualityComparerBase<CoreDefaultOverrides>
    {
        protected override bool EqualsInner(CoreDefaultOverrides first, CoreDefaultOverrides second)
        {
            // Host strings compare ordinally and case-sensitively, so a null host and an empty
            // host are not equal. The comparison stops at the first member that differs.
            return
                string.Equals(first.InjectionsHost, second.InjectionsHost) &&
                string.Equals(first.AltInjectionsHost, second.AltInjectionsHost) &&
                first.SafebrowsingCacheEntryTimeoutSeconds == second.SafebrowsingCacheEntryTimeoutSeconds &&
                first.SafebrowsingBackoffTimeoutSeconds == second.SafebrowsingBackoffTimeoutSeconds &&
                string.Equals(first.SafebrowsingDnsApiHost, second.SafebrowsingDnsApiHost) &&
                string.Equals(first.SafebrowsingV2ApiHost, second.SafebrowsingV2ApiHost);
        }

        public override int GetHashCode(CoreDefaultOverrides obj)
        {
            // Each step multiplies the running hash by 397 and XORs in the next member, in
            // EqualsInner's order. Null hosts contribute 0, and the timeouts contribute their
            // integer hash.
            return ((((((
                (obj.InjectionsHost != null ? obj.InjectionsHost.GetHashCode() : 0) * 397 ^
                (obj.AltInjectionsHost != null ? obj.AltInjectionsHost.GetHashCode() : 0)) * 397 ^
                obj.SafebrowsingCacheEntryTimeoutSeconds.GetHashCode()) * 397 ^
                obj.SafebrowsingBackoffTimeoutSeconds.GetHashCode()) * 397 ^
                (obj.SafebrowsingDnsApiHost != null ? obj.SafebrowsingDnsApiHost.GetHashCode() : 0)) * 397 ^
                (obj.SafebrowsingV2ApiHost != null ? obj.SafebrowsingV2ApiHost.GetHashCode() : 0)));
        }
    }
}
