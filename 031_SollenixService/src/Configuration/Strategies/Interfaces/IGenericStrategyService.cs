using System.Collections.Generic;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Userscripts;

namespace Sollenix.Service.Configuration.Strategies.Interfaces
{
    /// <summary>
    /// Not exactly a strategy.
    /// Provides method for fetching basic domain objects instances from its serialized data.
    /// </summary>
    public interface IGenericStrategyService
    {
        /// <summary>
        /// Gets the DNS server from its string representation.
        /// If serializedServer is null and defaultServer is not null -> returns defaultServer.
        /// If serializedServer is not null and doesn't equal to any of custom servers -> returns first active server
        /// If serializedServer is null and defaultServer is null -> returns first active custom server or first default server.
        /// </summary>
        /// <param name="dnsServerString">Serialized server.</param>
        /// <param name="customDnsServers">List of custom servers.</param>
        /// <returns><see cref="DnsServerExt"/> if all nulls -> first active default server</returns>
        DnsServerExt GetDnsServer(string dnsServerString, List<DnsServerExt> customDnsServers);

        /// <summary>
        /// Gets the user scripts from its urls list.
        /// </summary>
        /// <param name="extensionsUrls">List of urls to the scripts.</param>
        /// <returns><see cref="UserscriptMeta"/> if it was valid, null if not.</returns>
        List<UserscriptMeta> GetExtensionsFromUrls(List<string> extensionsUrls);
    }
}
