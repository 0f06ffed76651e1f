using System;
using Sollenix.Core.Api.Certificate;
using Sollenix.Core.Api.Driver;
using Sollenix.Core.Api.ProxyServer.Configs;
using static Sollenix.Core.AGApi.AGWinProxyServerApi;
using static Sollenix.Core.AGApi.AGWinProxyUtilsApi;
using Sollenix.CoreApi.Api;
using Sollenix.CoreApi.Certificate;
using CertificateConfiguration = Sollenix.CoreApi.Certificate.CertificateConfiguration;

namespace Sollenix.Service.Certificate
{
    /// <summary>
    /// Certificate service
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    public interface ICertificateService : IDisposable
    {
        /// <summary>
        /// Generates the ca certificate.
        /// </summary>
        /// <param name="certificateName">Name of the certificate.</param>
        /// <returns>Generated ca certificate</returns>
        CACertificate GenerateCaCertificate(string certificateName);

        /// <summary>
        /// Reads the ca certificate.
        /// </summary>
        /// <param name="rootCert">Certificate data</param>
        /// <param name="certificateName">Name of the certificate.</param>
        /// <returns>Read ca certificate</returns>
        CACertificate ReadCaCertificate(byte[] rootCert, string certificateName);

        /// <summary>
        /// Reads the ca certificate.
        /// </summary>
        /// <param name="pem">Certificate data</param>
        /// <param name="certificateName">Name of the certificate.</param>
        /// <returns>Read ca certificate</returns>
        CACertificate ReadCaCertificate(string pem, string certificateName);

        /// <summary>
        /// Validates the ca cert and key.
        /// </summary>
        /// <param name="certBytes">The cert bytes.</param>
        /// <param name="keyBytes">The key bytes.</param>
        /// <returns>Validation status</returns>
        AGPUCAValidationStatus ValidateCACertAndKey(byte[] certBytes, byte[] keyBytes);

        /// <summary>
        /// Installs the certificate.
        /// </summary>
        /// <param name="caCertificate">The ca certificate.</param>
        /// <param name="certificateConfiguration">The certificate configuration.</param>
        /// <returns>Status of operation</returns>
        AGPC_RESULT InstallCertificate(CACertificate caCertificate, CertificateConfiguration certificateConfiguration);

        /// <summary>
        /// Uninstalls the certificate.
        /// </summary>
        /// <param name="caCertificate">The ca certificate.</param>
        /// <param name="certificateConfiguration">The certificate configuration.</param>
        /// <returns>Status of operation</returns>
        AGPC_RESULT UninstallCertificate(CACertificate caCertificate, CertificateConfiguration certificateConfiguration);

        /// <summary>
        /// Determines whether certificate is installed.
        /// </summary>
        /// <param name="caCertificate">The ca certificate.</param>
        /// <param name="certificateConfiguration">The certificate configuration.</param>
        /// <returns>Installation status</returns>
        AGCIC_RESULT IsCertificateInstalled(CACertificate caCertificate, CertificateConfiguration certificateConfiguration);

        /// <summary>
        /// Stores the certificate.
        /// </summary>
        /// <param name="caCertificate">The ca certificate.</param>
        /// <param name="rootCertificatePath">The root certificate path.</param>
        /// <param name="shouldOverride">If true and if certificate already exists, so it will be overwritten.</param>
        void StoreCertificate(CACertificate caCertificate, string rootCertificatePath, bool shouldOverride);

        /// <summary>
        /// Clears the certificate caches.
        /// </summary>
        /// <param name="httpsFilteringConfiguration">The HTTPS filtering configuration.</param>
        void ClearCertificateCaches(HttpsFilteringConfiguration httpsFilteringConfiguration);

        /// <summary>
        /// Changes the certificate information if needed.
        /// </summary>
        /// <param name="coreApiConfiguration">The core API configuration.</param>
        void ChangeCertificateInfoIfNeeded(CoreApiConfiguration coreApiConfiguration);

        /// <summary>
        /// Determines whether install of the certificate needed.
        /// </summary>
        /// <param name="coreApiConfiguration">The core API configuration.</param>
        /// <returns>
        ///   Returns <c>true</c> if yes.
        /// </returns>
        bool IsInstallCertificateNeeded(CoreApiConfiguration coreApiConfiguration);

        /// <summary>
        /// Returns current certificate
        /// </summary>
        /// <returns>
        /// Current (filtering) certificate. Null if certificate wasn't installed initially, or there was an error at the initialization.
        /// </returns>
        CACertificate GetCurrentCertificate();

        /// <summary>
        /// Sets the current (filtering) certificate.
        /// </summary>
        /// <param name="certificate">CA certificate or null to set the empty (initial) state.</param>
        void SetCurrentCertificate(CACertificate certificate);

        /// <summary>
        /// Validates the certificate is installed, valid and not outdated
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <returns>True if valid.</returns>
        bool IsCertificateValid(CACertificate certificate);

        /// <summary>
        /// Uninstall SolleNix CA -cert from trusted root store. If another certificate exists - try to install it.
        /// </summary>
        void UninstallCertificate();

        /// <summary>
        /// Installs new certificate. If exists, first: removes and tries to "restore previous function" and add it.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        void InstallCertificate(CACertificate certificate);
    }
}
