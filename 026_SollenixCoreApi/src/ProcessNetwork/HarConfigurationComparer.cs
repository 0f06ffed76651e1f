/*
 * Compares HarConfiguration values by writer flag and location, hashing the same two fields.
 */
namespace Sollenix.CoreApi.ProcessNetwork
{
    using SolleNix.Utils.ClassComparison;
    using SolleNix.Utils.HashUtils;

    using Sollenix.Core.Api.ProxyServer.Configs;

    [SupportedVersionHash(2046577447)]
    internal class HarConfigurationComparer : AdapterEqualityComparerBase<HarConfiguration>
    {
        protected override bool EqualsInner(HarConfiguration first, HarConfiguration second)
        {
            return first.HarWriterEnabled == second.HarWriterEnabled && string.Equals(first.HarLocation, second.HarLocation);
        }

        /// <summary>
        /// A null location adds 0, so writer enabled with no location hashes to 1 * 397 ^ 0 = 397,
        /// and writer disabled with no location hashes to 0.
        /// </summary>
        public override int GetHashCode(HarConfiguration obj)
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            return obj.HarWriterEnabled.GetHashCode() * 397 ^ (obj.HarLocation != null ? obj.HarLocation.GetHashCode() : 0);
            // ReSharper restore NonReadonlyMemberInGetHashCode
        }
    }
}
