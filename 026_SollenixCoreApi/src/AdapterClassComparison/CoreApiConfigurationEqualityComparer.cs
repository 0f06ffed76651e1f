/*
 * Compares CoreApiConfiguration values by delegating the proxy server and driver
 * sub-configurations to two injected comparers. The two sub-results are combined with AND for
 * equality and with multiply-by-397-then-XOR for the hash.
 */
using System.Collections.Generic;
using Sollenix.CoreApi.Api;
using Sollenix.CoreApi.Driver.Configuration;
using Sollenix.Core.Api.Driver;
using Sollenix.Core.Api.ProxyServer.Configs;
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;

namespace Sollenix.CoreApi.AdapterClassComparison
{
    [SupportedVersionHashAttribute(-349020633)]
    internal class CoreApiConfigurationEqualityComparer : AdapterEqualityComparerBase<CoreApiConfiguration>
    {
        private readonly IEqualityComparer<ProxyServerConfiguration> m_ProxyServerConfigurationComparer;
        private readonly IEqualityComparer<DriverConfiguration> m_DriverConfigurationComparer;

        /// <summary>
        /// Both comparers must be non-null, because GetHashCode and EqualsInner dereference them
        /// without checks.
        /// </summary>
        public CoreApiConfigurationEqualityComparer(IEqualityComparer<ProxyServerConfiguration> proxyServerConfigurationComparer, IEqualityComparer<DriverConfiguration> driverConfigurationComparer)
        {
            m_ProxyServerConfigurationComparer = proxyServerConfigurationComparer;
            m_DriverConfigurationComparer = driverConfigurationComparer;
        }

        public override int GetHashCode(CoreApiConfiguration obj)
        {
            // A null sub-configuration adds 0 and is never passed to its comparer. The proxy part
            // is scaled by 397 so that swapped sub-hashes do not cancel out.
            return
                (obj.ProxyServerConfiguration != null ? m_ProxyServerConfigurationComparer.GetHashCode(obj.ProxyServerConfiguration) : 0) * 397 ^
                (obj.DriverConfiguration != null ? m_DriverConfigurationComparer.GetHashCode(obj.DriverConfiguration) : 0);
        }

        protected override bool EqualsInner(CoreApiConfiguration first, CoreApiConfiguration second)
        {
            // What a null sub-configuration on one or both sides means is left to the injected
            // comparer's Equals. The driver comparer is skipped once the proxy comparison fails.
            return
                m_ProxyServerConfigurationComparer.Equals(first.ProxyServerConfiguration, second.ProxyServerConfiguration) &&
                m_DriverConfigurationComparer.Equals(first.DriverConfiguration, second.DriverConfiguration);
        }
    }
}
