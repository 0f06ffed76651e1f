/*
 * Manages the service's root CA certificate. It creates, reads, validates, installs and uninstalls
 * the certificate through CertificateInstaller and ProxyUtils, keeps the current one in a field
 * and in preferences, and copies its install URL, expiry and validity into the network settings.
 * Install, check and uninstall calls share one lock so they do not overlap. The constructor
 * subscribes to certificate messages from the hub; for EV-ignored events it publishes a notice to
 * clients once per domain, using a cache that ClearCertificateCaches trims when the filtering
 * settings change. Dispose removes that subscription.
 */
using System;
using System.Security.Cryptography.X509Certificates;

using Sollenix.Core;
using Sollenix.Core.Api.Certificate;
using Sollenix.Core.Api.ProxyServer;
using static Sollenix.Core.AGApi.AGCApi;
using static Sollenix.Core.AGApi.AGWinProxyServerApi;
using static Sollenix.Core.AGApi.AGWinProxyUtilsApi;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Utils;

using Sollenix.CoreApi.Certificate;
using Sollenix.CoreApi.Api;

using Sollenix.Commons;

using Sollenix.Global.Model.Settings;

using Sollenix.Ipc.Events;

using Sollenix.Network.Core;
using Sollenix.Network.Messages;

using Sollenix.Service.Core;
using Sollenix.Service.Database;
using Sollenix.Service.Settings;

using SolleNix.Utils.Base;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Ipc.Events;

using TinyMessenger;

using Environment = System.Environment;
using CertificateConfiguration = Sollenix.CoreApi.Certificate.CertificateConfiguration;

namespace Sollenix.Service.Certificate
{
    /// <summary>
    /// Service certificate purposes
    /// </summary>
    public class CertificateService : ICertificateService, IDisposable
    {
        #region Constants

        private const string COMMON_NAME = "http://{0}/cert";

        /// <summary>
        /// Name given to every certificate that GetCurrentCertificate has to generate.
        /// </summary>
        private const string SERVICE_CERTIFICATE_NAME = "Service Root CA";

        #endregion

        #region Fields

        /// <summary>
        /// Serializes the CertificateInstaller install, check and uninstall calls made from this
        /// class so that none of them runs while another is in progress.
        /// </summary>
        private readonly object _certificateAccessLock = new object();

        /// <summary>
        /// Domains already announced as EV-ignored; a domain is published again only after it
        /// leaves this cache.
        /// </summary>
        private readonly Cache<string, bool> _certificateEvIgnoredHosts = new Cache<string, bool>();

        private readonly ICoreApiConfigurationService _coreApiConfigurationService;
        private readonly ICommunicationService _communicationService;

        private readonly ITinyMessengerHub _hub;
        private readonly IPreferencesService _preferencesService;
        private readonly INetworkConfigurationService _networkConfigurationService;

        /// <summary>
        /// Current certificate, assigned only by SetCurrentCertificate; while it is null,
        /// UninstallCertificate() does nothing.
        /// </summary>
        private CACertificate _serviceCertificate;

        /// <summary>
        /// Kept so Dispose can remove the handler from the hub.
        /// </summary>
        private readonly TinyMessageSubscriptionToken _certificateMessageSubscriptionToken;

        #endregion

        #region Constructors

        public CertificateService(
            ICoreApiConfigurationService coreApiConfigurationService, 
            ICommunicationService communicationService, 
            ITinyMessengerHub hub, 
            IPreferencesService preferencesService, 
            INetworkConfigurationService networkConfigurationService)
        {
            _coreApiConfigurationService = coreApiConfigurationService;
            _communicationService = communicationService;
            _hub = hub;
            _preferencesService = preferencesService;
            _networkConfigurationService = networkConfigurationService;

            _certificateMessageSubscriptionToken = _hub.Subscribe<CertificateMessage>(OnCertificateMessage);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles each CertificateMessage from the hub. Only EV-ignored events can produce a
        /// client message, and only when the domain is not already cached; non-EV events are only
        /// logged and any other type logs a warning.
        /// </summary>
        private void OnCertificateMessage(CertificateMessage msg)
        {
            ServiceMessage message = null;

            var e = msg.CertificateEventArgs;
            switch (e.Type)
            {
                case AGCertificateEventType.AgCetEvIgnored:
                    message = GetConnectionEvMessage(msg);
                    break;
                case AGCertificateEventType.AgCetNonEv:
                    Logger.Verbose("Service<-Core: {0}, Domain = {1}", e.Type, e.Domain);
                    break;
                default:
                    Logger.Warn("Core->Service: Unknown certificate message {0}", msg);
                    break;
            }

            if (message == null)
            {
                return;
            }

            // Sends the notice to the connected clients through the communication service.
            _communicationService.Publish(message);
        }

        #endregion

        #region ICertificateService implementation

        /// <summary>
        /// Generates a new certificate 
        /// </summary>
        /// <param name="certificateName">Name of new certificate</param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">When couldn't find any certificate</exception>
        public CACertificate GenerateCaCertificate(string certificateName)
        {
            // Generate a new certificate
            var newCertificate = CertificateInstaller.Generate(certificateName);

            // A generated certificate whose certificate and key fail validation is rejected by
            // throwing instead of being returned, so callers only receive certificates that pass
            // IsCertificateValid.
            if (!IsCertificateValid(newCertificate))
            {
                throw new InvalidOperationException("Couldn't find certificate on user's pc nor generate a new one");
            }

            return newCertificate;
        }

        /// <summary>
        /// Both ReadCaCertificate overloads leave parsing to CertificateInstaller; one takes raw
        /// bytes, the other PEM text.
        /// </summary>
        public CACertificate ReadCaCertificate(byte[] rootCert, string certificateName)
        {
            return CertificateInstaller.ReadCaCertificate(rootCert, certificateName);
        }

        public CACertificate ReadCaCertificate(string pem, string certificateName)
        {
            return CertificateInstaller.ReadCaCertificate(pem, certificateName);
        }

        public AGPUCAValidationStatus ValidateCACertAndKey(byte[] certBytes, byte[] keyBytes)
        {
            return ProxyUtils.ValidateCACertAndKey(certBytes, keyBytes);
        }

        /// <summary>
        /// Installs certificate corresponding to <param name="caCertificate"></param> into a system trusted root CA store
        /// </summary>
        /// <param name="caCertificate">The certificate to be installed</param>
        /// <param name="certificateConfiguration">CertificateConfiguration contains data for installing the certificate.</param>
        public AGPC_RESULT InstallCertificate(CACertificate caCertificate, CertificateConfiguration certificateConfiguration)
        {
            // Holding the shared lock keeps this install from overlapping a check or uninstall
            // started on another thread.
            lock (_certificateAccessLock)
            {
                Logger.Info("Installing certificate: '{0}'...", caCertificate);
                var result = CertificateInstaller.Install(caCertificate, certificateConfiguration);
                Logger.Info("Certificate: {0} is installed:{1}{2}",
                    caCertificate,
                    Environment.NewLine,
                    result);
                return result;
            }
        }

        /// <summary>
        /// Checks if the certificate is installed to a system trusted root CA store and the system has these root CA's trust configuration set
        /// </summary>
        /// <param name="caCertificate">The certificate to be checked</param>
        /// <param name="certificateConfiguration">CertificateConfiguration contains data for checking the certificate.</param>
        public AGCIC_RESULT IsCertificateInstalled(CACertificate caCertificate, CertificateConfiguration certificateConfiguration)
        {
            lock (_certificateAccessLock)
            {
                Logger.Verbose("Checking if certificate '{0}' is installed...", caCertificate);
                var result = CertificateInstaller.IsInstalled(caCertificate, certificateConfiguration);
                Logger.Verbose("Checking if certificate '{0}' is installed:{1}", caCertificate, result);
                return result;
            }
        }

        /// <summary>
        /// Uninstalls certificate corresponding to <param name="caCertificate"></param> from system trusted root CA store,
        /// It doesn't affect the system trusted root CA's trust configuration.
        /// </summary>
        /// <param name="caCertificate">The certificate to be uninstalled</param>
        /// <param name="certificateConfiguration">CertificateConfiguration contains data for uninstalling the certificate.</param>
        public AGPC_RESULT UninstallCertificate(CACertificate caCertificate, CertificateConfiguration certificateConfiguration)
        {
            lock (_certificateAccessLock)
            {
                Logger.Info("Uninstalling certificate: '{0}' installed by tool='{1}'...", caCertificate, ToolsConstants.TOOLS_EXECUTABLE_PATH);
                var result = CertificateInstaller.Uninstall(caCertificate, certificateConfiguration);
                Logger.Info("Certificate: {0} is uninstalled:{1}", caCertificate, result);
                return result;
            }
        }

        /// <summary>
        /// Saves a root cert to a file in PEM format
        /// </summary>
        /// <param name="caCertificate"></param>
        /// <param name="rootCertificatePath"></param>
        /// <param name="shouldOverride"></param>
        public void StoreCertificate(CACertificate caCertificate, string rootCertificatePath, bool shouldOverride)
        {
            CertificateInstaller.StoreCertificate(caCertificate, rootCertificatePath, shouldOverride);
        }

        /// <summary>
        /// Converts CertificateMessage object to ConnectionEvMessage
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private ServiceEvCertificateIgnoredMessage GetConnectionEvMessage(CertificateMessage msg)
        {
            var serverHost = msg.CertificateEventArgs.Domain;

            // Check if we already sent this notification recently
            var added = _certificateEvIgnoredHosts.AddToCacheIfNeeded(serverHost, true);
            // AddToCacheIfNeeded returns false when the domain is already cached; returning null
            // then tells OnCertificateMessage to publish nothing.
            if (!added)
            {
                return null;
            }

            return new ServiceEvCertificateIgnoredMessage { Domain = serverHost };
        }

        public bool IsInstallCertificateNeeded(CoreApiConfiguration coreApiConfiguration)
        {
            // A missing proxy or HTTPS filtering section means no install is needed;
            // coreApiConfiguration itself must not be null.
            if (coreApiConfiguration.ProxyServerConfiguration?.HttpsFilteringConfiguration == null)
            {
                Logger.Warn("Error reading required fields from config api config");
                return false;
            }

            // Both the driver and HTTPS filtering must be enabled; if either is off the result is
            // false.
            var isAnyCertificateInstallEnabled =
                // Windows driver configuration
                coreApiConfiguration.DriverConfiguration.IsEnabled &&
                // HTTPS filtering must be enabled
                coreApiConfiguration.ProxyServerConfiguration.HttpsFilteringConfiguration.Enabled;

            Logger.Verbose("{0}: '{1}'", nameof(isAnyCertificateInstallEnabled), isAnyCertificateInstallEnabled);
            return isAnyCertificateInstallEnabled;
        }

        public void ClearCertificateCaches(HttpsFilteringConfiguration httpsFilteringConfiguration)
        {
            // With EV certificates filtered, every cached host is forgotten, so the next
            // EV-ignored event for any domain is announced again; otherwise only the domains
            // listed as always filtered are removed from the cache.
            if (httpsFilteringConfiguration.FilterEvCertificates)
            {
                _certificateEvIgnoredHosts.Clear();
                return;
            }

            foreach (var domain in httpsFilteringConfiguration.AlwaysFilterEvDomains)
            {
                _certificateEvIgnoredHosts.Remove(domain);
            }
        }

        /// <summary>
        /// Gets the cert which should be used as a Root CA
        /// </summary>
        /// <returns></returns>
        public CACertificate GetCurrentCertificate()
        {
            // Tries the cached field first, then the certificate saved in preferences, and
            // generates a new one only when both are missing or invalid. No branch assigns
            // _serviceCertificate; only SetCurrentCertificate does that.
            try
            {
                // If the certificate is already loaded then return it
                if (_serviceCertificate != null && IsCertificateValid(_serviceCertificate))
                {
                    return _serviceCertificate;
                }

                var preferencesCertificate = _preferencesService.GetCaCertificate();
                if (preferencesCertificate == null || !IsCertificateValid(preferencesCertificate))
                {
                    preferencesCertificate = GenerateCaCertificate(SERVICE_CERTIFICATE_NAME);
                }

                return preferencesCertificate;
            }
            catch (Exception ex)
            {
                Logger.Warn("Error reading the installed certificate: {0}", ex);
                // Any exception while reading falls back to generating a new certificate; if that
                // generation fails too, its InvalidOperationException leaves this method.
                return GenerateCaCertificate(SERVICE_CERTIFICATE_NAME);
            }
        }

        /// <summary>
        /// Checks if root cert is valid.
        /// </summary>
        public bool IsCertificateValid(CACertificate certificate)
        {
            // The certificate must not be null. Only AGCAVS_OK counts as valid; any other status
            // gives false.
            var validationStatus = ValidateCACertAndKey(certificate.RootCertificate, certificate.RootCertificateKey);
            Logger.Verbose("VALIDATE_CA_CERT_AND_KEY validation status: {0}", validationStatus);
            return validationStatus == AGPUCAValidationStatus.AGCAVS_OK;
        }

        /// <summary>
        /// Sets certificate as a current root CA cert
        /// </summary>
        /// <param name="certificate">The certificate that should be set as root CA</param>
        public void SetCurrentCertificate(CACertificate certificate)
        {
            // Passing the current certificate again, as compared by ==, skips the preferences
            // write.
            if (_serviceCertificate == certificate)
            {
                return;
            }

            _serviceCertificate = certificate;

            // Saving to preferences lets GetCurrentCertificate find this certificate again when
            // the field is empty.
            _preferencesService.SaveCaCertificate(certificate);
        }

        public void ChangeCertificateInfoIfNeeded(CoreApiConfiguration coreApiConfiguration)
        {
            var networkSettings = _networkConfigurationService.NetworkSettings;

            // Each Update method changes networkSettings only when its value differs and reports
            // whether it did.
            var updated = UpdateCertificateInstallUrl(coreApiConfiguration, networkSettings);

            var currentCertificate = GetCurrentCertificate();

            // Uses |= rather than ||, so every update still runs after an earlier one has returned
            // true.
            updated |= UpdateCertificateValidDateTime(currentCertificate, networkSettings);

            updated |= UpdateIsCertificateValid(currentCertificate, networkSettings);

            if (!updated)
            {
                return;
            }

            Logger.Verbose("Certificate info has been updated");
            // The settings are written back only when at least one field changed.
            _networkConfigurationService.NetworkSettings = networkSettings;
        }

        private bool UpdateIsCertificateValid(CACertificate certificate, NetworkSettings networkSettings)
        {
            // Runs key validation again on the current certificate; if the result matches the
            // stored flag, the settings are left untouched and false is returned.
            var isCertificateValid = IsCertificateValid(certificate);

            // Update IsCertificateValid
            if (networkSettings.IsCertificateValid == isCertificateValid)
            {
                Logger.Trace("IsCertificateValid field isn't updated");
                return false;
            }

            networkSettings.IsCertificateValid = isCertificateValid;
            return true;
        }

        private static bool UpdateCertificateValidDateTime(CACertificate certificate, NetworkSettings networkSettings)
        {
            // Parses the root certificate bytes and takes NotAfter, the expiry in local time,
            // which is compared to the stored value by exact DateTime equality.
            var certificateValidDateTime = new X509Certificate2(certificate.RootCertificate).NotAfter;

            // Update CertificateValidDateTime
            if (networkSettings.CertificateValidDateTime == certificateValidDateTime)
            {
                Logger.Trace("CertificateValidDateTime field isn't updated");
                return false;
            }

            networkSettings.CertificateValidDateTime = certificateValidDateTime;
            return true;
        }

        private bool UpdateCertificateInstallUrl(CoreApiConfiguration currentConfig, NetworkSettings networkSettings)
        {
            string certificateInstallUrl = null;

            // Without a communication service the URL is left as it is and false is returned.
            if (_communicationService == null)
            {
                Logger.Trace("CertificateService.communicationService == null");
                return false;
            }

            // The host comes from the default filtering settings, not from currentConfig;
            // currentConfig only decides whether a URL is set at all.
            var proxyConfiguration = CoreUtils.GetDefaultFilteringSettings();

            // With no configuration or no proxy section the URL stays null, so a previously stored
            // URL is replaced with null and true is returned.
            if (currentConfig?.ProxyServerConfiguration != null)
            {
                certificateInstallUrl = string.Format(COMMON_NAME, proxyConfiguration.DefaultInjectionsHost);
            }

            // Update CertificateInstallUrl
            if (networkSettings.CertificateInstallUrl == certificateInstallUrl)
            {
                Logger.Trace("CertificateInstallUrl field isn't updated");
                return false;
            }

            networkSettings.CertificateInstallUrl = certificateInstallUrl;
            return true;
        }

        /// <summary>
        /// Installs service certificate into the system certificate store
        /// </summary>
        /// <param name="certificate">The certificate that should be installed</param>
        public void InstallCertificate(CACertificate certificate)
        {
            Logger.Info("Installing service certificate to darwin store... certificate:{0}", certificate);

            // Walks every store enum value except CYVINIX_PCS_ANY; a fresh configuration is built
            // for each, and the store value itself is used only for the skip.
            foreach (CYVINIX_PROXY_CERT_STORE store in Enum.GetValues(typeof(CYVINIX_PROXY_CERT_STORE)))
            {
                // Skip Any cert store
                if (store == CYVINIX_PROXY_CERT_STORE.CYVINIX_PCS_ANY)
                {
                    continue;
                }

                var configuration = _coreApiConfigurationService.CreateCertificateConfiguration();

                // Calls the locked overload, so the lock is taken once per store, not across the
                // whole loop.
                var result = InstallCertificate(certificate, configuration);

                Logger.Info("certificateInstaller.Install result={0}", result);
                // The first failure ends the loop, leaving later stores untouched and skipping the
                // success log.
                if (result != AGPC_RESULT.AGPCR_SUCCESS)
                {
                    Logger.Warn("Couldn't install service certificate");
                    return;
                }

                // After each successful install the friendly name is set in the machine root
                // store; CertificateHelper logs its own errors, so they do not stop the loop.
                CertificateHelper.UpdateCertificateFriendlyName(certificate.Name);
            }

            Logger.Info("Service certificate was installed successfully certificate:{0}", certificate);
        }

        /// <summary>
        /// Uninstalls service certificate from the system certificate store
        /// </summary>
        public void UninstallCertificate()
        {
            Logger.Info("Uninstalling service certificate... certificate:{0}", _serviceCertificate);
            if (_serviceCertificate == null)
            {
                // Service certificate might be null because of incorrect service start (service start wasn't called at all)
                Logger.Info("Uninstalling service certificate is skipped because service certificate is null");
                return;
            }

            // Unlike install, a failed uninstall is only logged and the loop moves on to the next
            // store value.
            foreach (CYVINIX_PROXY_CERT_STORE store in Enum.GetValues(typeof(CYVINIX_PROXY_CERT_STORE)))
            {
                // Skip Any cert store
                if (store == CYVINIX_PROXY_CERT_STORE.CYVINIX_PCS_ANY)
                {
                    continue;
                }

                var configuration = _coreApiConfigurationService.CreateCertificateConfiguration();

                var result = UninstallCertificate(_serviceCertificate, configuration);
                Logger.Info("Uninstalling service certificate from the {0} store: result = {1}", store, result);
            }

            Logger.Info("Service certificate has been uninstalled, certificate:{0}", _serviceCertificate);
        }

        public void Dispose()
        {
            // Removes the handler subscribed in the constructor, so certificate messages no longer
            // reach this instance.
            _hub.Unsubscribe<CertificateMessage>(_certificateMessageSubscriptionToken);
        }

        #endregion
    }
}
