/*
 * Builds the key-to-value dictionary of general settings for a schema-2 settings link from a
 * SettingsConfiguration. It works section by section in a fixed order: schema version, ad
 * blocking, standard filters, license, stealth mode, extensions, driver type, DNS, DNS filters and
 * browsing security. Each section writes into the one dictionary created in
 * GetGeneralConfiguration, through the inherited SetParameter, SetBooleanParameter and
 * SetParameterWithEncode helpers. For stealth mode, extensions and browsing security, the on/off
 * flag is always written. Their detail keys are written only when the feature is on or
 * includeDisabledSettings is true.
 */
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Configuration.Strategies.Interfaces;
using Sollenix.Service.Dns;
using Sollenix.Service.License;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Network;
using SolleNix.Utils.Base.Utils;
using SettingsConfiguration = Sollenix.Global.Settings.SettingsConfiguration;
using SettingsKey = Sollenix.Service.Configuration.Strategies.Implementation.Schema2Strategy.SettingsKey;

namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema2Strategy;

/// <summary>
/// Settings URL generator class for schema 2
/// </summary>
public class SettingsUrlSchema2Generator : SettingsUrlGeneratorBase
{
    private const string DeprecatedProtectionTypeWfp = "win.wfp";

    /// <inheritdoc />
    public override string SchemaVersion => SettingsSchema.V2;

    /// <summary>
    /// Ctor
    /// </summary>
    /// <param name="dnsApiConfiguration">Dns api configuration service</param>
    /// <param name="licenseService">License service</param>
    public SettingsUrlSchema2Generator(IDnsApiConfigurationService dnsApiConfiguration, ILicenseService licenseService) : base(dnsApiConfiguration, licenseService)
    { }

    /// <inheritdoc />
    protected override Dictionary<string, string> GetGeneralConfiguration(SettingsConfiguration settingsConfiguration, string reportPage, bool includeDisabledSettings)
    {
        Logger.Verbose("Get general configuration parameters");
        var dictionary = new Dictionary<string, string>();

        // The link states its schema under VERSION_CODE as SettingsSchema.V2, matching this
        // generator's SchemaVersion.
        AddSchemaVersion(dictionary);
        // Use Sollenix DNS filter
        AddUseSolleNixDnsFilterConfiguration(dictionary, settingsConfiguration);

        // Regular filters id
        AddRegularFilterListIdsConfiguration(settingsConfiguration, dictionary);

        // License
        FillLicenseType(dictionary);

        // Privacy settings "Stealth mode"
        AddStealthModeConfiguration(dictionary, settingsConfiguration, reportPage, includeDisabledSettings);

        // Extensions
        AddEnabledExtensions(dictionary, settingsConfiguration, includeDisabledSettings);

        // Report
        AddReportConfiguration(dictionary, settingsConfiguration);

        // DNS
        AddDnsConfiguration(dictionary, settingsConfiguration);
        AddDnsServerInformation(dictionary, settingsConfiguration);
        AddEnabledCustomFilters(dictionary, settingsConfiguration);

        // Protection
        AddBrowsingSecurityConfiguration(dictionary, settingsConfiguration, includeDisabledSettings);

        return dictionary;
    }

    /// <summary>
    /// Adds schema version parameter
    /// </summary>
    /// <param name="dictionary">Target dictionary</param>
    private void AddSchemaVersion(Dictionary<string, string> dictionary)
    {
        SetParameter(dictionary, SettingsKey.VERSION_CODE, SettingsSchema.V2);
    }

    /// <summary>
    /// Adds ad blocker state
    /// </summary>
    /// <param name="dictionary">Target dictionary</param>
    /// <param name="settingsConfiguration">Settings configuration</param>
    private void AddUseSolleNixDnsFilterConfiguration(Dictionary<string, string> dictionary, SettingsConfiguration settingsConfiguration)
    {
        // ProtectionSettings is dereferenced without a null check here and in the stealth,
        // extensions and browsing security sections, so the configuration must carry it.
        SetBooleanParameter(dictionary, SettingsKey.IS_ADBLOCKING_ENABLED_KEY, settingsConfiguration.ProtectionSettings.IsAdBlockerEnabled);
    }

    private void AddRegularFilterListIdsConfiguration(SettingsConfiguration settingsConfiguration, Dictionary<string, string> dictionary)
    {
        // Standard subscriptions feed REGULAR_FILTERS_KEY and CUSTOM_FILTERS_KEY;
        // AddEnabledCustomFilters calls the same helper with the DNS type and DNS keys.
        AddFilterIdsConfigurations(dictionary, settingsConfiguration, FilterSubscriptionType.Standard, SettingsKey.REGULAR_FILTERS_KEY, SettingsKey.CUSTOM_FILTERS_KEY);
    }

    /// <summary>
    /// Adds protection configuration
    /// </summary>
    /// <param name="dictionary">Target dictionary</param>
    /// <param name="settingsConfiguration">Settings configuration</param>
    /// <param name="reportPage">Report page</param>
    /// <param name="includeDisabledSettings"></param>
    private void AddStealthModeConfiguration(Dictionary<string, string> dictionary, SettingsConfiguration settingsConfiguration, string reportPage, bool includeDisabledSettings)
    {
        var stealthSettings = settingsConfiguration.ProtectionSettings.StealthModeSettings;
        var windowsAdvancedSettings = settingsConfiguration.WindowsAdvancedSettings;

        var isStealthModeEnabled = settingsConfiguration.ProtectionSettings.IsStealthModeEnabled;
        // The flag is written before the early return, so a disabled stealth mode still shows up
        // as false rather than being left out.
        SetBooleanParameter(dictionary, SettingsKey.STEALTH_MODE_KEY, isStealthModeEnabled);

        // With includeDisabledSettings true, the details of a disabled stealth mode are exported
        // as well, though the parser does not read them when the flag is false.
        if (!isStealthModeEnabled && !includeDisabledSettings)
        {
            return;
        }

        // Each key of SettingsParameters.Users gets the boolean of the StealthModeSettings
        // property it names; the parser reads the same table back.
        SetBooleanParameters(SettingsParameters.Users, dictionary, stealthSettings);

        // AntiDpiConfiguration must be non-null; its Enabled flag travels under its own key rather
        // than through the table.
        SetBooleanParameter(dictionary, SettingsKey.ANTI_DPI_ENABLED_KEY, stealthSettings.AntiDpiConfiguration.Enabled);

        // Block first-party cookies
        if (stealthSettings.BlockFirstPartyCookies)
        {
            // The cookie lifetimes are written only as numbers and only when the matching block is
            // on; when blocking is off, the key is not written at all.
            SetParameter(dictionary, SettingsKey.BLOCK_FIRST_PARTY_COOKIES_MIN_KEY, stealthSettings.BlockFirstPartyCookiesMin.ToString());
        }

        // Block third-party cookies
        if (stealthSettings.BlockThirdPartyCookies)
        {
            SetParameter(dictionary, SettingsKey.BLOCK_THIRD_PARTY_COOKIES_PERIOD_MIN_KEY, stealthSettings.BlockThirdPartyCookiesPeriodMin.ToString());
        }

        // Whether trackers are blocked is worked out by the inherited IsBlockTrackersEnabled from
        // the whole configuration, not read from one stored flag.
        var isBlockTrackersEnabled = IsBlockTrackersEnabled(settingsConfiguration);
        SetBooleanParameter(dictionary, SettingsKey.BLOCK_TRACKERS_KEY, isBlockTrackersEnabled);

        // Stealth mode - Remove Referrer from 3rd-party requests
        if (stealthSettings.RemoveReferrerFromThirdPartyRequests)
        {
            // Without a custom referrer, the host part of reportPage is exported as the referrer
            // value.
            var referer = string.IsNullOrEmpty(stealthSettings.CustomReferrer)
                ? UrlUtils.GetHost(reportPage)
                : stealthSettings.CustomReferrer;

            SetParameterWithEncode(dictionary, SettingsKey.REMOVE_REFERRER_FROM_THIRD_PARTY_REQUESTS_KEY, referer, false);
        }

        // Stealth mode - Hide User-Agent header
        if (stealthSettings.HideUserAgent)
        {
            SetParameterWithEncode(dictionary, SettingsKey.HIDE_USER_AGENT_KEY, stealthSettings.CustomUserAgent, false);
        }

        // Stealth mode - Remove IP address from HTTP header
        if (stealthSettings.HideIp)
        {
            SetParameterWithEncode(dictionary, SettingsKey.HIDE_IP_KEY, stealthSettings.CustomIp, false);
        }

        // Flash and Java come from WindowsAdvancedSettings, whose BlockBrowserFlash and BlockJava
        // must be set because .Value is read directly. They are still sent in the stealth group,
        // and the parser skips them when stealth mode is off.
        SetBooleanParameter(dictionary, SettingsKey.BLOCK_BROWSER_FLASH_KEY, windowsAdvancedSettings.BlockBrowserFlash.Value);
        SetBooleanParameter(dictionary, SettingsKey.BLOCK_BROWSER_JAVA_KEY, windowsAdvancedSettings.BlockJava.Value);
    }

    /// <summary>
    /// Adds extensions (scriptlets, user filters) configuration
    /// </summary>
    /// <param name="dictionary">Target dictionary</param>
    /// <param name="settingsConfiguration">Settings configuration</param>
    /// <param name="includeDisabledSettings"></param>
    private void AddEnabledExtensions(Dictionary<string, string> dictionary, SettingsConfiguration settingsConfiguration, bool includeDisabledSettings)
    {
        Logger.InfoBeforeCall();

        // As with stealth mode, the extensions flag is written even when the rest of the section
        // is skipped.
        SetBooleanParameter(dictionary, SettingsKey.EXTENSIONS_ENABLED_KEY, settingsConfiguration.ProtectionSettings.IsExtensionsEnabled);

        if (!settingsConfiguration.ProtectionSettings.IsExtensionsEnabled && !includeDisabledSettings)
        {
            Logger.Verbose("Extensions are disabled and will not be added to the link");
            return;
        }

        // The userscripts string from the inherited GetExtensionsConfigurationString is encoded
        // with the true flag, as the custom filter string is, while the single values in this
        // class pass false.
        var extensionsConfigurationString = GetExtensionsConfigurationString(settingsConfiguration.Userscripts);
        SetParameterWithEncode(dictionary, SettingsKey.USERSCRIPTS_KEY, extensionsConfigurationString, true);

        Logger.InfoAfterCall();
    }

    /// <summary>
    /// Adds report configuration
    /// </summary>
    /// <param name="dictionary">Target dictionary</param>
    /// <param name="settingsConfiguration">Settings configuration</param>
    private void AddReportConfiguration(Dictionary<string, string> dictionary, SettingsConfiguration settingsConfiguration)
    {
        // True for any driver other than WFP; a DriverType.Wfp configuration exports false.
        var useOnlyNativeApiForFiltering = settingsConfiguration.NetworkSettings.DriverType != DriverType.Wfp;
        SetBooleanParameter(dictionary, SettingsKey.USE_ONLY_NATIVE_API_FILTERING, useOnlyNativeApiForFiltering);
    }

    /// <summary>
    /// Adds DNS configuration.
    /// </summary>
    /// <param name="dictionary">Target dictionary</param>
    /// <param name="settingsConfiguration">Settings configuration</param>
    private void AddDnsConfiguration(Dictionary<string, string> dictionary, SettingsConfiguration settingsConfiguration)
    {
        var dnsConfiguration = settingsConfiguration.DnsSettings;

        // Dns on/off
        var customProtectionEnabled = dnsConfiguration.IsEnabled;
        // The DNS and DNS-filter flags are always written, whether or not DNS protection is on.
        SetBooleanParameter(dictionary, SettingsKey.IS_DNS_ENABLED_KEY, customProtectionEnabled);

        // Use dns filters
        var useDnsFilter = dnsConfiguration.DnsFiltersEnabled;
        SetBooleanParameter(dictionary, SettingsKey.DNS_FILTERS_ENABLED_KEY, useDnsFilter);


        // DNS parameters
        var windowsAdvancedSettings = settingsConfiguration.WindowsAdvancedSettings;

        // Timeout DNS
        var timeoutDnsRequestMs = m_DnsApiConfigurationService.GetUpstreamTimeoutMs();
        // The timeout comes from the injected DNS API configuration service, not from the settings
        // object, and is written as a millisecond count in text.
        SetParameterWithEncode(dictionary, SettingsKey.DNS_TIMEOUT_KEY, timeoutDnsRequestMs.ToString(), false);

        // Fallback strategy
        var dnsFallbackStrategy = windowsAdvancedSettings.DnsFallback.Mode.Value;

        // The fallback mode is exported as the enum value's ToString text.
        SetParameterWithEncode(dictionary, SettingsKey.FALLBACK_MODE_KEY, dnsFallbackStrategy.ToString(), false);

        // Set custom fallbacks
        if (windowsAdvancedSettings.DnsFallback.CustomFallbacks.Value is { } customFallbackServers)
        {
            // Written only when the custom fallback list is non-null; the servers are joined with
            // SEPARATOR_COMMA.
            SetParameterWithEncode(dictionary, SettingsKey.CUSTOM_FALLBACK_KEY, string.Join(GenericStrategyService.SEPARATOR_COMMA, customFallbackServers), false);
        }

        // Set custom bootstraps
        if (windowsAdvancedSettings.DnsCustomBootstraps.Value is { } customBootstrapsServers)
        {
            // Bootstraps follow the same rule: no key is written when the list is null.
            SetParameterWithEncode(dictionary, SettingsKey.CUSTOM_BOOTSTRAP_KEY, string.Join(GenericStrategyService.SEPARATOR_COMMA, customBootstrapsServers), false);
        }
    }

    /// <summary>
    /// Adds DNS server configuration
    /// </summary>
    /// <param name="dictionary">Target dictionary</param>
    /// <param name="settingsConfiguration">Settings configuration</param>
    private void AddDnsServerInformation(Dictionary<string, string> dictionary, SettingsConfiguration settingsConfiguration)
    {
        var dnsServer = settingsConfiguration.DnsSettings.SelectedDnsServer;

        // With no selected server, DNS_SERVERS_KEY is left out, and the parser then leaves
        // SelectedDnsServer unassigned.
        if (dnsServer == null)
        {
            Logger.Verbose("DNS server is not specified. No parameter relevant to DNS server will be exported");
            return;
        }

        // A server with Id 0 is sent as the CUSTOM_DNS_SERVER_KEY marker instead of its upstreams;
        // any other server sends its upstreams joined with SEPARATOR_COMMA.
        if (dnsServer.Id == 0)
        {
            SetParameterWithEncode(dictionary, SettingsKey.DNS_SERVERS_KEY, SettingsKey.CUSTOM_DNS_SERVER_KEY, false);
        }
        else
        {
            var parsedCustomDnsUpstreams = StringUtils.Join(GenericStrategyService.SEPARATOR_COMMA, dnsServer.Upstreams);
            SetParameterWithEncode(dictionary, SettingsKey.DNS_SERVERS_KEY, parsedCustomDnsUpstreams, false);
        }
    }

    private void AddEnabledCustomFilters(Dictionary<string, string> dictionary, SettingsConfiguration settingsConfiguration)
    {
        // DNS subscriptions feed DNS_REGULAR_FILTERS_KEY and DNS_CUSTOM_FILTERS_KEY.
        AddFilterIdsConfigurations(dictionary, settingsConfiguration, FilterSubscriptionType.Dns, SettingsKey.DNS_REGULAR_FILTERS_KEY, SettingsKey.DNS_CUSTOM_FILTERS_KEY);
    }

    /// <summary>
    /// Adds security configuration
    /// </summary>
    /// <param name="dictionary">Target dictionary</param>
    /// <param name="settingsConfiguration">Settings configuration</param>
    /// <param name="includeDisabledSettings"></param>
    private void AddBrowsingSecurityConfiguration(Dictionary<string, string> dictionary, SettingsConfiguration settingsConfiguration, bool includeDisabledSettings)
    {
        var protectionSettings = settingsConfiguration.ProtectionSettings;

        var isBrowsingSecurityEnabled = protectionSettings.IsBrowsingSecurityEnabled;
        // The browsing security flag itself is always written.
        SetBooleanParameter(dictionary, SettingsKey.IS_BROWSING_SECURITY_ENABLED_KEY, isBrowsingSecurityEnabled);

        // Set only if safebrowsing enabled
        if (!isBrowsingSecurityEnabled && !includeDisabledSettings)
        {
            Logger.Verbose("Browsing security is disabled. Browsing security related parameters will not be exported");
            return;
        }

        // Anonymous statistics is exported only when browsing security is on or disabled settings
        // are included.
        SetBooleanParameter(dictionary, SettingsKey.IS_ANONYMOUS_STATISTIC_ENABLED_KEY, protectionSettings.IsAnonymousStatisticEnabled);
    }

    private void AddFilterIdsConfigurations(Dictionary<string, string> dictionary,
        SettingsConfiguration settingsConfiguration,
        FilterSubscriptionType filterSubscriptionType,
        string regularFilterIdsParameter,
        string customFilterIdsParameter)
    {
        // Only enabled subscriptions of the requested type count; FilterSubscriptions must be
        // non-null.
        var allFilterSubscriptions = settingsConfiguration.FilterSubscriptions.Where(s => s.FilterType == filterSubscriptionType && s.IsEnabled).ToList();

        // Whole enabled filter ids ("1.2.3")
        var filterSubscriptionsString = GetRegularFiltersConfigurationString(allFilterSubscriptions);
        // The regular id key is passed on without the emptiness check that the custom string gets
        // below.
        SetParameterWithEncode(dictionary, regularFilterIdsParameter, filterSubscriptionsString, false);

        // Custom filters configuration string
        var customFiltersConfigurationString = GetCustomFiltersConfigurationString(allFilterSubscriptions);

        // When no custom filter string results, the custom key is left out and only the regular
        // ids are sent.
        if (string.IsNullOrEmpty(customFiltersConfigurationString))
        {
            Logger.Verbose("There are no enabled custom {0} filters in current configuration", filterSubscriptionType);
            return;
        }

        // The custom filter string is encoded with the true flag, as the userscripts string is.
        SetParameterWithEncode(dictionary, customFilterIdsParameter, customFiltersConfigurationString, true);
    }
}
