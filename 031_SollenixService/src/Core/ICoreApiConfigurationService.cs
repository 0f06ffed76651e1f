using Sollenix.Core.Api.Certificate;
using Sollenix.Core.Api.Driver;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.CoreApi.Api;
using Sollenix.CoreApi.Certificate;
using CertificateConfiguration = Sollenix.CoreApi.Certificate.CertificateConfiguration;

namespace Sollenix.Service.Core
{
    /// <summary>
    /// Provides methods to create configuration for core.
    /// </summary>
    public interface ICoreApiConfigurationService
    {
        /// <summary>
        /// Gets the current core API configuration.
        /// </summary>
        /// <value>
        /// The current core API configuration.
        /// </value>
        CoreApiConfiguration CurrentCoreApiConfiguration { get; }

        /// <summary>
        /// Creates the current core API configuration.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <param name="dnsProxyPorts">The DNS proxy ports.</param>
        /// <returns></returns>
        CoreApiConfiguration CreateCurrentCoreApiConfiguration(CACertificate certificate, DnsProxyPorts dnsProxyPorts);

        /// <summary>
        /// Creates the filtering configuration.
        /// </summary>
        /// <returns></returns>
        FilteringConfiguration CreateFilteringConfiguration();

        /// <summary>
        /// Creates the certificate configuration from the settings.
        /// </summary>
        /// <returns></returns>
        CertificateConfiguration CreateCertificateConfiguration();
    }
}
