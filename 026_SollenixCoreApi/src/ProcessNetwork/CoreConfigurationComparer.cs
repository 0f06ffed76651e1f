/*
 * Compares CoreConfiguration values by library directory, application name and version, two
 * feature flags, update channel and default overrides. The overrides are checked with an injected
 * comparer.
 */
namespace Sollenix.CoreApi.ProcessNetwork
{
    using System;
    using System.Collections.Generic;

    using SolleNix.Utils.ClassComparison;
    using SolleNix.Utils.HashUtils;

    using Sollenix.Core.Api.ProxyServer.Configs;

    [SupportedVersionHash(-46589537)]
    internal class CoreConfigurationComparer : AdapterEqualityComparerBase<CoreConfiguration>
    {
        private readonly IEqualityComparer<CoreDefaultOverrides> coreDefaultOverridesComparer;

        /// <summary>
        /// The overrides comparer is kept for EqualsInner, which calls it on every comparison that
        /// reaches the last field.
        /// </summary>
        public CoreConfigurationComparer(IEqualityComparer<CoreDefaultOverrides> coreDefaultOverridesEqualityComparer)
        {
            this.coreDefaultOverridesComparer = coreDefaultOverridesEqualityComparer;
        }

        protected override bool EqualsInner(CoreConfiguration first, CoreConfiguration second)
        {
            // String fields use ordinal string.Equals, with two nulls counted as equal. The
            // overrides comparison runs last, only after all cheaper fields match.
            return string.Equals(first.CorelibsDirectory, second.CorelibsDirectory)
                   && string.Equals(first.AppName, second.AppName)
                   && string.Equals(first.AppVersion, second.AppVersion)
                   && first.SafebrowsingV2Enabled == second.SafebrowsingV2Enabled
                   && first.CrliteEnabled == second.CrliteEnabled
                   && first.AppUpdateChannel == second.AppUpdateChannel
                   && this.coreDefaultOverridesComparer.Equals(first.DefaultOverrides, second.DefaultOverrides);
        }

        public override int GetHashCode(CoreConfiguration obj)
        {
            // Seven fields are folded with multiply-by-397 and XOR, each null reference
            // contributing 0; the fold follows the same order as the equality check.
            return (((((
                (obj.CorelibsDirectory != null ? obj.CorelibsDirectory.GetHashCode() : 0) * 397
                ^ (obj.AppName != null ? obj.AppName.GetHashCode() : 0)) * 397
                ^ (obj.AppVersion != null ? obj.AppVersion.GetHashCode() : 0)) * 397
                ^ obj.SafebrowsingV2Enabled.GetHashCode()) * 397
                ^ obj.CrliteEnabled.GetHashCode()) * 397
                ^ obj.AppUpdateChannel.GetHashCode()) * 397
                ^ (obj.DefaultOverrides != null ? obj.DefaultOverrides.GetHashCode() : 0);
        }
    }
}
