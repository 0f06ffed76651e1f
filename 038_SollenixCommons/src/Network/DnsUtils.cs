using System;
using System.Net;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Commons.Network
{
    /// <summary>
    /// Host name resolution (cached by SolleNix.Utils.Network.DnsUtils) under the names the filter,
    /// proxy and safe-browsing parts call.
    /// </summary>
    public abstract class DnsUtils : SolleNix.Utils.Network.DnsUtils
    {
        public static IPAddress[] ResolveHost(string host)
        {
            return ResolveHostManaged(host);
        }

        public static IPAddress[] Resolve(string host)
        {
            return ResolveHostManaged(host);
        }

        /// <summary>
        /// Resolves the host; null when it can't be resolved.
        /// </summary>
        public static IPAddress[] ResolveHostQuietly(string host)
        {
            try
            {
                return ResolveHostManaged(host);
            }
            catch (Exception ex)
            {
                Logger.Verbose("Cannot resolve {0}: {1}", host, ex.Message);
                return null;
            }
        }

        public static IPAddress[] ResolveQuietly(string host)
        {
            return ResolveHostQuietly(host);
        }
    }
}
