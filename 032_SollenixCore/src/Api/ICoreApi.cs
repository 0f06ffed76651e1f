using System;
using System.Collections.Generic;
using System.Net;
using Sollenix.Core.Api.Certificate;
using Sollenix.Core.Api.Filters;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Api.Safebrowsing;
using Sollenix.Core.Api.Userscripts;
using static Sollenix.Core.AGApi.AGWinProxyServerApi;
using static Sollenix.Core.AGApi.AGWinProxyUtilsApi;
using Sollenix.Core.Common.Exceptions;
using Sollenix.Core.Common.Logging;
using Sollenix.Core.Dto;
using Sollenix.Core.Helpers;

namespace Sollenix.Core.Api
{
    /// <summary>
    ///     Represents sollenix core API.
    /// </summary>
    public interface ICoreApi
    {
        /// <summary>
        ///     Starts core and  network filtering.
        /// </summary>
        void StartNetworkFiltering(CoreApiConfiguration coreApiConfiguration);

        /// <summary>
        ///     Reloads network filtering.
        /// </summary>
        void ReloadNetworkFiltering(CoreApiConfiguration newCoreApiConfiguration, bool force);

        /// <summary>
        ///     Stops network filtering.
        /// </summary>
        void StopNetworkFiltering();

        /// <summary>
        ///     Updates current filtering configuration.
        /// </summary>
        void UpdateCurrentFilteringConfiguration(FilteringConfiguration filteringConfiguration);

        /// <summary>
        ///     Adds rule to the filtering engine.
        /// </summary>
        void AddRule(string ruleText);

        /// <summary>
        ///     Removes rule from the filtering engine
        /// </summary>
        void RemoveRule(string ruleText);

        /// <summary>
        ///     Determines whether request to specified url is allowed.
        ///     If request to url must be blocked returns true.
        /// </summary>
        bool IsFiltered(string url);

        /// <summary>
        ///     Checks that the filtering state for the specified domain is {state}
        /// </summary>
        string ChangeFilteringState(string domain, bool state);

        /// <summary>
        ///     Retrieves original root certificate from proxy.
        /// </summary>
        CACertificate GetOriginalCaCertificate(string domain, int port, string appName);

        /// <summary>
        ///     Checks specifed rule if it's applied to the specified url.
        /// </summary>
        bool IsRuleApplied(string url, string ruleText);

        /// <summary>
        ///     Init core before any core api's methods.
        /// </summary>
        void InitCore(CoreConfiguration coreConfiguration);

        /// <summary>
        ///     Deinit core after using core API is finished.
        /// </summary>
        void DeInitCore();

        /// <summary>
        ///     Gets the property from GM storage <see cref="Gm"/>
        /// </summary>
        /// <param name="userscriptName">Name of the userscript</param>
        /// <param name="gmPropertyName">Name of the GM property</param>
        /// <returns><see cref="string"/></returns>
        string GetUserscriptGmProperty(string userscriptName, string gmPropertyName);

        /// <summary>
        /// Sets the property to GM storage <see cref="Gm"/>
        /// </summary>
        /// <param name="userscriptName">Name of the userscript</param>
        /// <param name="gmPropertyName">Name of the GM property</param>
        /// <param name="gmPropertyValue">GM property value</param>
        void SetUserscriptGmProperty(string userscriptName, string gmPropertyName, string gmPropertyValue);

        /// <summary>
        /// Deletes the property from GM storage <see cref="Gm"/>
        /// </summary>
        /// <param name="userscriptName">Name of the userscript</param>
        /// <param name="gmPropertyName">Name of the GM property</param>
        void DeleteUserscriptGmProperty(string userscriptName, string gmPropertyName);

        /// <summary>
        ///     Deletes all the properties from userscript GM storage.
        /// </summary>
        /// <param name="userscriptName">Userscript name</param>
        void DeleteAllUserscriptGmProperties(string userscriptName);

        /// <summary>
        ///     Returns names of userscripts, that have properties in GM storage.
        /// </summary>
        /// <returns><see cref="List{String}"/></returns>
        List<string> GetUserscripts();

        /// <summary>
        ///     Returns all properties in userscript GM storage.
        /// </summary>
        /// <param name="userscriptName">Userscript name</param>
        /// <returns><see cref="Dictionary{String,String}"/></returns>
        Dictionary<string, string> GetGmProperties(string userscriptName);

        /// <summary>
        ///     Deletes all properties in GM storage.
        /// </summary>
        void DeleteAllUserscriptsGmProperties();

        /// <summary>
        ///     Generates root certificate.
        /// </summary>
        CACertificate GenerateCaCertificate(string certificateName);

        /// <summary>
        ///     Reads root certificate from bytes pfx
        /// </summary>
        CACertificate ReadCaCertificate(byte[] rootCert, string certificateName);

        /// <summary>
        ///     Reads root certificate from pem.
        /// </summary>
        CACertificate ReadCaCertificate(string pem, string certificateName);

        /// <summary>
        ///     Validates cert and key
        /// </summary>
        AGPUCAValidationStatus ValidateCACertAndKey(byte[] certBytes, byte[] keyBytes);

        /// <summary>
        ///     Installs CA cert to trusted root certification authorities.
        /// </summary>
        AGPC_RESULT InstallCertificate(
            CACertificate caCertificate,
            CertificateConfiguration certificateConfiguration,
            CYVINIX_PROXY_CERT_STORE store);

        /// <summary>
        ///     Removes all CA certs ({caCertificate}) from particular store <see cref="CYVINIX_PROXY_CERT_STORE"/>
        /// </summary>
        AGPC_RESULT UninstallCertificate(
            CACertificate caCertificate,
            CertificateConfiguration certificateConfiguration,
            CYVINIX_PROXY_CERT_STORE store);

        /// <summary>
        ///     Checks if CA cert ({caCertificate}) is installed.
        /// </summary>
        AGCIC_RESULT IsCertificateInstalled(
            CACertificate caCertificate,
            CertificateConfiguration certificateConfiguration,
            CYVINIX_PROXY_CERT_STORE store);

        /// <summary>
        ///     Stores certificate to the machine certificate store
        /// </summary>
        /// <param name="caCertificate">Root certificate</param>
        /// <param name="rootCertificatePath">Path to the root certificate</param>
        /// <param name="shouldOverride">
        ///     If file with certificate already exists in the certificate store,
        ///     then when {shouldOverride} is true, it'll be overridden.
        /// </param>
        void StoreCertificate(CACertificate caCertificate, string rootCertificatePath, bool shouldOverride);

        /// <summary>
        /// Initializes userscript parser.
        /// </summary>
        /// <param name="downloadCallback">Callback, allowing core to fetch userscript sources.</param>
        void InitUserscriptParser(IUserscriptParserDownloadCallback downloadCallback);

        /// <summary>
        ///     Downloads userscript source by path.
        /// </summary>
        /// <param name="userscriptPath">Path to the userscript.</param>
        /// <returns><see cref="string"/> Userscript source contents</returns>
        string DownloadUserscriptSource(string userscriptPath);

        /// <summary>
        /// Parses userscript metadata.
        /// </summary>
        /// <param name="userscriptPath">Path to the userscript file.</param>
        /// <param name="userscriptSource">Userscript code.</param>
        /// <param name="downloadResources">Should resources be downloaded.</param>
        UserscriptMeta ParseUserscriptMeta(string userscriptPath, string userscriptSource, bool downloadResources);

        /// <summary>
        /// Returns true, if update is available.
        /// </summary>
        /// <param name="version">Version to compare</param>
        /// <param name="updateUrl">URL update</param>
        bool IsUpdateAvailable(string version, string updateUrl);

        /// <summary>
        /// Saves userscript by path.
        /// </summary>
        /// <param name="directory">Directory, where userscript will be saved.</param>
        /// <param name="userscriptMeta">Userscript meta information.</param>
        /// <param name="userscriptSource">Userscript source.</param>
        void SaveUserscript(string directory, UserscriptMeta userscriptMeta, string userscriptSource);

        /// <summary>
        /// Initializes filter processor.
        /// </summary>
        /// <param name="fetchCallback">Callback for fetching</param>
        void InitFilterProcessor(IFilterlistProcessorFetchCallback fetchCallback);

        /// <summary>
        /// Fetches filter source.
        /// </summary>
        /// <param name="filterListUrl">Filter url.</param>
        /// <returns><see cref="string"/></returns>
        string FetchFilterSource(string filterListUrl);

        /// <summary>
        /// Compiles filter source.
        /// </summary>
        /// <param name="filterUrl">Filter url.</param>
        /// <param name="defines">Preprocessor defines or null.</param>
        /// <param name="platformName">Platform name or null.</param>
        /// <returns><see cref="FilterResult"/></returns>
        FilterResult CompileFilter(string filterUrl, List<string> defines, string platformName);

        /// <summary>
        ///     Initializes safebrowsing updater
        /// </summary>
        /// <param name="requestCallback">Callback, used for requests.</param>
        void InitSafebrowsingMaintainer(ISafebrowsingRequestCallback requestCallback);

        /// <summary>
        ///     Performs check for an update and updates database if it necessary.
        /// </summary>
        /// <returns>Error code, 0 - OK, other codes see in the sources</returns>
        int PerformSafebrowsingUpdate();

        /// <summary>
        /// Initializes logger
        /// </summary>
        /// <param name="logLevel">Specifies logger log level</param>
        void InitLogger(Sollenix.Core.Common.Logging.AGLoggerApi.logger_log_level_t logLevel);

        /// <summary>
        /// Sets a flag whether to raise HtmlDocument.HtmlElementRemoved event all the time.
        /// </summary>
        void SetHtmlElementInHtmlElementRemovedEvent(bool value);

        /// <summary>
        /// Returns basic whitelist rule
        /// </summary>
        string BasicWhitelistRuleWithDomain(string domain);

        /// <summary>
        /// Tries to retrieve ruleText for specified rule or NULL for non whitelist rules.
        /// </summary>
        string GetWhitelistRuleDomain(string ruleText);

        /// <summary>
        ///     Gets default filtering settings for particular user agent. This method doesn't perform any external requests.
        /// </summary>
        /// <returns><see cref="DefaultFilteringSettings"/></returns>
        DefaultFilteringSettings GetDefaultFilteringSettings();

        /// <summary>
        /// Returns core versions.
        /// </summary>
        CoreVersions GetVersions();

        /// <summary>
        /// Return process name by pid.
        /// </summary>
        /// <param name="processId">Pid.</param>
        /// <returns><see cref="string"/>Process name or null</returns>
        string GetProcessName(uint processId);

        /// <summary>
        ///     Returns true if rule is valid according to its syntax.
        /// </summary>
        /// <param name="ruleText">Rule text</param>
        bool IsRuleValid(string ruleText);

        /// <summary>
        ///     Gets tld1 from host
        /// </summary>
        /// <param name="host">Host</param>
        /// <returns>Tld1</returns>
        string GetTld1Domain(string host);

        /// <summary>
        ///     Raise an unhandled exception
        /// </summary>
        void InvokeNativeCrash();

        /// <summary>
        ///     Sets unhandled exception configuration using it later when native exception occured.
        ///     Notes:
        ///     1) <see cref="IUnhandledExceptionConfiguration"/> should has configuration properties values set!
        ///     2) Has to be called in driver host start before <see cref="ICoreApi.InitCore"/>
        /// </summary>
        /// <param name="unhandledExceptionConfiguration"></param>
        void SetUnhandledExceptionConfiguration(IUnhandledExceptionConfiguration unhandledExceptionConfiguration);

        /// <summary>
        ///     Resolves host by domain name
        /// </summary>
        /// <param name="host">Domain name</param>
        /// <returns>IP addresses, <see cref="IPAddress"/></returns>
        List<IPAddress> ResolveHost(string host);
    }
}
