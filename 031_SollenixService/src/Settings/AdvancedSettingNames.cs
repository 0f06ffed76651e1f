/*
 * Defines the string keys under which advanced settings are stored and the language tags they are
 * checked against. Every member is a const, so an alias such as KEEP_ALIVE_INTERVAL is fixed at
 * compile time to the same string as the Constants key it names. A setting written through either
 * name therefore lands under one key. Literal keys all follow the same shape, as DARK_THEME being
 * "AdvancedSettingsDarkTheme" shows.
 */
using Sollenix.Commons;
using Sollenix.Global.Resources;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// Keys of the obsolete flat advanced settings that AdvancedSettingsService fills with defaults. Where the
    /// first commit's key table (Constants.ADVANCED_SETTINGS_*) names the same setting, the key points at it;
    /// the others are written from their names in that table's form: "AdvancedSettings" and the name.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    internal static class ADVANCED_SETTING_NAMES
    {
        /// <summary>
        /// Each literal key is the text AdvancedSettings followed by the member name in PascalCase.
        /// Changing one moves the setting to a new key, and values stored under the old key are no
        /// longer read through it.
        /// </summary>
        public const string DARK_THEME = "AdvancedSettingsDarkTheme";
        public const string ENABLE_FILTERING_LOG = "AdvancedSettingsEnableFilteringLog";
        public const string FILTER_MOBILE_APP_TRAFFIC = "AdvancedSettingsFilterMobileAppTraffic";
        public const string DRIVER_PARAMETER_CHANGE_ENABLED = "AdvancedSettingsDriverParameterChangeEnabled";
        public const string CACHE_SIZE = "AdvancedSettingsCacheSize";
        public const string APPLICATION_FILTERING = "AdvancedSettingsApplicationFiltering";
        public const string TRUST_ALL_CERTIFICATES = "AdvancedSettingsTrustAllCertificates";
        public const string TRUST_UNTRUSTED_CERTIFICATES = "AdvancedSettingsTrustUntrustedCertificates";
        public const string KEEP_SOLLENIX_SELF_SIGNED = "AdvancedSettingsKeepSollenixSelfSigned";
        public const string GWENT_FILTER = "AdvancedSettingsGwentFilter";
        /// <summary>
        /// From here most keys alias Constants. The stored key is whatever the referenced constant
        /// holds, and the member name here need not match it; FILTER_DNS_OVER_HTTPS, for example,
        /// takes the value of ADVANCED_SETTINGS_ENABLE_DNS_TRANSPARENT.
        /// </summary>
        public const string KEEP_ALIVE_INTERVAL = Constants.ADVANCED_SETTINGS_TCP_KEEPALIVE_IDLE_INTERVAL_SECONDS;
        public const string KEEP_ALIVE_TIMEOUT = Constants.ADVANCED_SETTINGS_TCP_KEEPALIVE_TIMEOUT_SECONDS;
        public const string ENABLE_TLS13 = Constants.ADVANCED_SETTINGS_USE_TLS_13;
        public const string ENABLE_ECH = Constants.ADVANCED_SETTINGS_ENABLE_ECH;
        public const string ENFORCE_CT = Constants.ADVANCED_SETTINGS_ENFORCE_CERTIFICATE_TRANSPARENCY;
        public const string OCSP_CHECK = Constants.ADVANCED_SETTINGS_OCSP_CHECK_ENABLED;
        public const string TLS_FRAGMENT_SIZE = Constants.ADVANCED_SETTINGS_CLIENT_HELLO_SPLIT_FRAGMENT_SIZE;
        public const string HTTP_SPACE_JUGGLING_ENABLED = Constants.ADVANCED_SETTINGS_HTTP_SPACE_JUGGING;
        public const string HTTP_FRAGMENT_SIZE = Constants.ADVANCED_SETTINGS_HTTP_SPLIT_FRAGMENT_SIZE;
        public const string TLS_FRAGMENT_SPLIT_DELAY = Constants.ADVANCED_SETTINGS_SPLIT_DELAY_MS;
        public const string TLS_FIRST_PACKET_AVOID_REASSEMBLING_ENABLED = Constants.ADVANCED_SETTINGS_INCREASE_FIRST_PACKET_SIZE;
        public const string FILTER_SECURE_DNS_METHOD = Constants.ADVANCED_SETTINGS_SECURE_DNS_FILTERING_METHOD;
        public const string FILTER_DNS_OVER_HTTPS = Constants.ADVANCED_SETTINGS_ENABLE_DNS_TRANSPARENT;
        public const string FILTER_SECURE_DNS = Constants.ADVANCED_SETTINGS_FILTER_SECURE_DNS;
        public const string SERVERS_FALLBACK = Constants.ADVANCED_SETTINGS_DNS_FALLBACK_MODE;
        /// <summary>
        /// This is a literal key among the aliases, written in the same AdvancedSettings form.
        /// </summary>
        public const string BLOCK_MEMORIZED_RESULTS = "AdvancedSettingsBlockMemorizedResults";
        public const string UPSTREAM_TIMEOUT = Constants.ADVANCED_SETTINGS_DNS_CUSTOM_TIMEOUT;
        public const string DNS_PROXY_OPT_LIST_FOR_BLOCKING_ADBLOCK_RULES = Constants.ADVANCED_SETTINGS_DNS_BLOCKING_MODE_ADBLOCK_RULE;
        public const string DNS_PROXY_OPT_LIST_FOR_BLOCKING_HOSTS_RULES = Constants.ADVANCED_SETTINGS_DNS_BLOCKING_MODE_HOSTS_RULE;
        public const string DNS_PROXY_OPT_LIST_FOR_BLOCKING_IPV4_LOCAL_NETWORKS_IP = Constants.ADVANCED_SETTINGS_DNS_CUSTOM_IPV4_ADDRESS;
        public const string DNS_PROXY_OPT_LIST_FOR_BLOCKING_IPV6_LOCAL_NETWORKS_IP = Constants.ADVANCED_SETTINGS_DNS_CUSTOM_IPV6_ADDRESS;
        public const string BLOCK_ALL_HTTPS_QUERIES_ENABLED = Constants.ADVANCED_SETTINGS_DNS_BLOCK_ECH;
        public const string SERVE_SERVFAIL = Constants.ADVANCED_SETTINGS_DNS_SERVFAIL_ON_UPSTREAMS_FAILURE_ENABLED;
        public const string SERVE_PARALLEL_QUERIES = Constants.ADVANCED_SETTINGS_DNS_PARALLEL_UPSTREAM_QUERIES_ENABLED;
        public const string ENABLE_HTTP3 = Constants.ADVANCED_SETTINGS_DNS_HTTP3_ENABLED;
        public const string ENABLE_FALLBACK_ON_UPSTREAM_FAILURE = Constants.ADVANCED_SETTINGS_DNS_FALLBACK_ON_UPSTREAMS_FAILURE_ENABLED;
        public const string DNS_FALLBACK_SERVERS = Constants.ADVANCED_SETTINGS_DNS_CUSTOM_FALLBACKS;
        public const string DNS_BOOTSTRAP_SERVERS = Constants.ADVANCED_SETTINGS_DNS_CUSTOM_BOOTSTRAPS;
        /// <summary>
        /// These are the last literal keys of this class; after them the list returns to aliases.
        /// </summary>
        public const string DISABLE_CLIENT_IPS = "AdvancedSettingsDisableClientIps";
        public const string ENABLE_DNS_CACHE = "AdvancedSettingsEnableDnsCache";
        public const string ADVANCED_SETTINGS_LOCALES = "AdvancedSettingsLocales";
        public const string EXCLUDED_DOMAINS = Constants.ADVANCED_SETTINGS_DNS_EXCLUSIONS;
        public const string DISABLE_HTTP3 = Constants.ADVANCED_SETTINGS_HTTP3_FILTERING_ENABLED;
        public const string COMPRESS_BODY = Constants.ADVANCED_SETTINGS_COMPRESS_HTTP_BODY_ENABLED;
    }

    /// <summary>
    /// Further keys and the IETF language tags AdvancedSettingsService compares; the tags point at CultureNames
    /// where it holds them, the others are the standard tags of their languages.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    internal static class ATTRS
    {
        /// <summary>
        /// Two more literal keys in the same form. They sit in this class rather than in
        /// ADVANCED_SETTING_NAMES, so callers reach them as ATTRS.SOLLENIX_DNS_SERVERS and
        /// ATTRS.FILTERING_MODE_ENABLED.
        /// </summary>
        public const string SOLLENIX_DNS_SERVERS = "AdvancedSettingsSollenixDnsServers";
        public const string FILTERING_MODE_ENABLED = "AdvancedSettingsFilteringModeEnabled";

        /// <summary>
        /// Tags taken from CultureNames equal those constants' text exactly, so comparisons against
        /// them follow any change there once the code is recompiled.
        /// </summary>
        public const string Russian = CultureNames.RUSSIAN;
        public const string Chinese = CultureNames.CHINESE;
        /// <summary>
        /// This is the region-qualified tag zh-CN. An ordinal comparison against Chinese matches it
        /// only if CultureNames.CHINESE holds the same text.
        /// </summary>
        public const string China = "zh-CN";
        public const string Korean = CultureNames.KOREAN;
        public const string Czech = CultureNames.CZECH;
        public const string French = CultureNames.FRENCH;
        public const string Spanish = CultureNames.SPANISH;
        public const string Turkish = CultureNames.TURKISH;
        public const string Italian = CultureNames.ITALIAN;
        public const string Japanese = CultureNames.JAPANESE;
        /// <summary>
        /// These are bare two-letter language codes with no region, so an exact string comparison
        /// with a regional tag such as uz-Latn-UZ does not match Uzbek.
        /// </summary>
        public const string Albanian = "sq";
        public const string Welsh = "cy";
        public const string Kazakh = "kk";
        public const string Mongolian = "mn";
        public const string Tatar = "tt";
        public const string Uzbek = "uz";
        public const string Uyghur = "ug";
    }
}
