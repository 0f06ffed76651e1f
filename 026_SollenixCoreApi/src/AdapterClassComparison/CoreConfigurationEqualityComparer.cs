/*
 * Compares CoreConfiguration values on the corelibs directory, app name, app version and
 * safebrowsing v2 flag, and hands DefaultOverrides to an injected comparer. The hash folds the
 * same five members.
 */
using System.Collections.Generic;
using Sollenix.Core.Api.ProxyServer.Configs;
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;

namespace Sollenix.CoreApi.AdapterClassComparison
{
    [SupportedVersionHashAttribute(245674173)]
    internal class CoreConfigurationEqualityComparer : AdapterEqualityComparerBase<CoreConfiguration>
    {
        private readonly IEqualityComparer<CoreDefaultOverrides> m_CoreDefaultOverridesEqualityComparer;

        public CoreConfigurationEqualityComparer(IEqualityComparer<CoreDefaultOverrides> coreDefaultOverridesEqualityComparer)
        {
            m_CoreDefaultOverridesEqualityComparer = coreDefaultOverridesEqualityComparer;
        }

        protected override bool EqualsInner(CoreConfiguration first, CoreConfiguration second)
        {
            // The static string.Equals is ordinal and case-sensitive and treats two nulls as
            // equal, so a directory differing only in letter case counts as different.
            return
                string.Equals(first.CorelibsDirectory, second.CorelibsDirectory) &&
                string.Equals(first.AppName, second.AppName) &&
                string.Equals(first.AppVersion, second.AppVersion) &&
                first.SafebrowsingV2Enabled == second.SafebrowsingV2Enabled &&
                m_CoreDefaultOverridesEqualityComparer.Equals(first.DefaultOverrides, second.DefaultOverrides);
        }

        public override int GetHashCode(CoreConfiguration obj)
        {
            // Folds the five members in the same order as EqualsInner, multiplying the running
            // value by 397 before each XOR. A null string or a null DefaultOverrides adds 0.
            return (((((
                (obj.CorelibsDirectory != null ? obj.CorelibsDirectory.GetHashCode() : 0) * 397 ^
                (obj.AppName != null ? obj.AppName.GetHashCode() : 0)) * 397 ^
                (obj.AppVersion != null ? obj.AppVersion.GetHashCode() : 0)) * 397 ^
                obj.SafebrowsingV2Enabled.GetHashCode()) * 397 ^
                (obj.DefaultOverrides != null ? obj.DefaultOverrides.GetHashCode() : 0)));
        }
    }
}
