/*
 * Holds the proxy server, proxy callback and driver settings as one bundle, reports it valid only
 * when all three are set, and defines equality and a matching hash over the proxy server and
 * driver settings alone.
 */
using Sollenix.Core.Api.Driver;
using Sollenix.Core.Api.ProxyServer;
using Sollenix.Core.Api.ProxyServer.Configs;

namespace Sollenix.Core.Api
{
    public class CoreApiConfiguration
    {        
        /// <summary>
        ///     Configuration for proxy server.
        /// </summary>
        public ProxyServerConfiguration ProxyServerConfiguration { get; set; }

        /// <summary>
        ///     Configuration for behavior of the appropriate ProxyServer callbacks.
        /// </summary>
        public IProxyServerCallbackConfiguration ProxyServerCallbackConfiguration { get; set; }

        /// <summary>
        ///     Configuration for driver initialization.
        /// </summary>
        public DriverConfiguration DriverConfiguration { get; set; }

        /// <summary>
        ///     Returns true, if configuration is valid.
        /// </summary>
        internal bool IsValid()
        {
            // A single missing part makes the whole configuration invalid.
            return ProxyServerConfiguration != null && ProxyServerCallbackConfiguration != null && DriverConfiguration != null;
        }

        #region overrides

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;

            // Requires an exact type match, so an instance of a derived class never equals this
            // one.
            if (obj.GetType() != typeof(CoreApiConfiguration))
                return false;

            return Equals((CoreApiConfiguration)obj);
        }

        private bool Equals(CoreApiConfiguration other)
        {
            // The callback configuration is left out, and static object.Equals treats two null
            // parts as equal.
            return Equals(ProxyServerConfiguration, other.ProxyServerConfiguration) 
                && Equals(DriverConfiguration, other.DriverConfiguration);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = ProxyServerConfiguration != null ? ProxyServerConfiguration.GetHashCode() : 0;
                // Null parts hash as zero and unchecked lets the multiply wrap; a proxy hash of 1
                // with a null driver gives 1 * 397 ^ 0 = 397.
                result = (result * 397) ^ (DriverConfiguration != null ? DriverConfiguration.GetHashCode() : 0);
                return result;
            }
        }
        #endregion
    }
}
