/*
 * Compares whole CoreApiConfiguration bundles by handing the proxy server and driver parts to
 * comparers injected through the constructor. The callback configuration takes no part in equality
 * or hashing.
 */
namespace Sollenix.CoreApi.ProcessNetwork
{
    using System;
    using System.Collections.Generic;

    using SolleNix.Utils.ClassComparison;
    using SolleNix.Utils.HashUtils;

    using Sollenix.CoreApi.Api;
    using Sollenix.CoreApi.Driver.Configuration;
    using Sollenix.Core.Api.ProxyServer.Configs;

    [SupportedVersionHash(-1727156387)]
    internal class CoreApiConfigurationComparer : AdapterEqualityComparerBase<CoreApiConfiguration>
    {
        private readonly IEqualityComparer<ProxyServerConfiguration> proxyServerConfigurationComparer;
        private readonly IEqualityComparer<DriverConfiguration> driverConfigurationComparer;

        /// <summary>
        /// Both comparers are stored as given and dereferenced on every call, so they must be
        /// non-null before any comparison.
        /// </summary>
        public CoreApiConfigurationComparer(
            IEqualityComparer<ProxyServerConfiguration> proxyServerConfigurationComparer,
            IEqualityComparer<DriverConfiguration> driverConfigurationComparer)
        {
            this.proxyServerConfigurationComparer = proxyServerConfigurationComparer;
            this.driverConfigurationComparer = driverConfigurationComparer;
        }

        /// <summary>
        /// A null part contributes 0, so a bundle with neither part set hashes to 0. Otherwise the
        /// proxy hash is multiplied by 397 and XORed with the driver hash.
        /// </summary>
        public override int GetHashCode(CoreApiConfiguration obj)
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            return (obj.ProxyServerConfiguration != null ? this.proxyServerConfigurationComparer.GetHashCode(obj.ProxyServerConfiguration) : 0) * 397 
                   ^ (obj.DriverConfiguration != null ? this.driverConfigurationComparer.GetHashCode(obj.DriverConfiguration) : 0);
            // ReSharper restore NonReadonlyMemberInGetHashCode
        }

        protected override bool EqualsInner(CoreApiConfiguration first, CoreApiConfiguration second)
        {
            // The driver comparison runs only when the proxy server parts match.
            return this.proxyServerConfigurationComparer.Equals(first.ProxyServerConfiguration, second.ProxyServerConfiguration)
                   && this.driverConfigurationComparer.Equals(first.DriverConfiguration, second.DriverConfiguration);
        }
    }
}
