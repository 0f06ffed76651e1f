/*
 * Holds the proxy server, proxy callback and driver configurations as one settable bundle. It
 * offers a completeness check, a copy helper, and value equality that considers only the proxy
 * server and driver parts.
 */
namespace Sollenix.CoreApi.Api
{
    using System;

    using Sollenix.CoreApi.Driver.Configuration;
    using Sollenix.Core.Api.ProxyServer;
    using Sollenix.Core.Api.ProxyServer.Configs;

    public class CoreApiConfiguration
    {
        public ProxyServerConfiguration ProxyServerConfiguration { get; set; }

        public IProxyServerCallbackConfiguration ProxyServerCallbackConfiguration { get; set; }

        public DriverConfiguration DriverConfiguration { get; set; }

        /// <summary>
        /// True only when all three properties are non-null; a single missing part makes the bundle
        /// incomplete.
        /// </summary>
        internal bool HasAllConfigurations()
        {
            return ProxyServerConfiguration != null
                   && ProxyServerCallbackConfiguration != null
                   && DriverConfiguration != null;
        }

        /// <summary>
        /// Assigns all three properties from other, overwriting the current values even with nulls;
        /// other must not be null.
        /// </summary>
        internal void CopyFrom(CoreApiConfiguration other)
        {
            this.ProxyServerConfiguration = other.ProxyServerConfiguration;
            this.ProxyServerCallbackConfiguration = other.ProxyServerCallbackConfiguration;
            this.DriverConfiguration = other.DriverConfiguration;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }

            if (this == obj) { return true; }

            // Requires an exact type match, so an instance of a derived type never equals a base
            // instance.
            if (obj.GetType() != typeof(CoreApiConfiguration)) { return false; }

            return this.IsEqualTo((CoreApiConfiguration)obj);
        }

        private bool IsEqualTo(CoreApiConfiguration other)
        {
            // The callback configuration is left out here and in GetHashCode, so bundles that
            // differ only in their callbacks compare equal.
            return object.Equals(this.ProxyServerConfiguration, other.ProxyServerConfiguration)
                   && object.Equals(this.DriverConfiguration, other.DriverConfiguration);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (this.ProxyServerConfiguration != null ? this.ProxyServerConfiguration.GetHashCode() : 0) * 397
                       ^ (this.DriverConfiguration != null ? this.DriverConfiguration.GetHashCode() : 0);
            }
        }
    }
}
