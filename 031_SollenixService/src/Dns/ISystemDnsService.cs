using System.Collections.Generic;
using Sollenix.Global.Model.Protobuf;

namespace Sollenix.Service.Dns
{
    /// <summary>
    /// Provides logic for managing <see cref="DnsServerExt"/> system DNS server
    /// </summary>
    public interface ISystemDnsService
    {
        /// <summary>
        /// Gets system DNS addresses
        /// </summary>
        List<string> SystemDnsAddresses { get; }

        /// <summary>
        /// Gets system <see cref="DnsServerExt"/>
        /// </summary>
        DnsServerExt SystemDnsServer { get; }

        /// <summary>
        /// Updates system DNS settings
        /// </summary>
        void UpdateSystemDnsSettings();
    }
}
