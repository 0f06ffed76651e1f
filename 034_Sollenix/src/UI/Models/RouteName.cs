/*
 * Identifies UI pages by protobuf enum values, so a route travels in a message as one integer.
 * Members run from 0 to 73 with no gaps. Names are built from segments such as Settings,
 * Protection and Statistics, but the numbering does not follow that grouping, so later pages of
 * one section sit far from its earlier ones. Each number is the wire encoding, while protobuf JSON
 * uses the OriginalName string.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    /// <summary>
    /// Renumbering or reusing a number would make stored or sent values decode as a different page;
    /// a new page takes 74.
    /// </summary>
    public enum RouteName {
      /// <summary>
      /// Unknown is zero, so a route field that was never set decodes here, and a receiver cannot
      /// tell it from an explicit Unknown.
      /// </summary>
      [pbr::OriginalName("RouteName_unknown")] Unknown = 0,
      [pbr::OriginalName("RouteName_home")] Home = 1,
      [pbr::OriginalName("RouteName_statistics")] Statistics = 2,
      /// <summary>
      /// Entries 3 to 12 come in pairs of plural and singular names: StatisticsApps is 3 and
      /// StatisticsApp is 4, up to StatisticsSubdomains 11 and StatisticsSubdomain 12.
      /// </summary>
      [pbr::OriginalName("RouteName_statistics_apps")] StatisticsApps = 3,
      [pbr::OriginalName("RouteName_statistics_app")] StatisticsApp = 4,
      [pbr::OriginalName("RouteName_statistics_executables")] StatisticsExecutables = 5,
      [pbr::OriginalName("RouteName_statistics_executable")] StatisticsExecutable = 6,
      [pbr::OriginalName("RouteName_statistics_companies")] StatisticsCompanies = 7,
      [pbr::OriginalName("RouteName_statistics_company")] StatisticsCompany = 8,
      [pbr::OriginalName("RouteName_statistics_domains")] StatisticsDomains = 9,
      [pbr::OriginalName("RouteName_statistics_domain")] StatisticsDomain = 10,
      [pbr::OriginalName("RouteName_statistics_subdomains")] StatisticsSubdomains = 11,
      [pbr::OriginalName("RouteName_statistics_subdomain")] StatisticsSubdomain = 12,
      /// <summary>
      /// StatisticsDnsRequests at 13 has no singular partner.
      /// </summary>
      [pbr::OriginalName("RouteName_statistics_dns_requests")] StatisticsDnsRequests = 13,
      [pbr::OriginalName("RouteName_stories")] Stories = 14,
      /// <summary>
      /// Settings routes 15 to 26 are contiguous, but more settings routes sit at 58 to 66, 68 to
      /// 70 and 73.
      /// </summary>
      [pbr::OriginalName("RouteName_settings")] Settings = 15,
      [pbr::OriginalName("RouteName_settings_app")] SettingsApp = 16,
      [pbr::OriginalName("RouteName_settings_license")] SettingsLicense = 17,
      [pbr::OriginalName("RouteName_settings_support")] SettingsSupport = 18,
      /// <summary>
      /// SettingsSupportBugReport extends SettingsSupport at 18, while SettingsSupportLogs, with
      /// the same prefix, is 70.
      /// </summary>
      [pbr::OriginalName("RouteName_settings_support_bug_report")] SettingsSupportBugReport = 19,
      [pbr::OriginalName("RouteName_settings_about")] SettingsAbout = 20,
      [pbr::OriginalName("RouteName_settings_network")] SettingsNetwork = 21,
      [pbr::OriginalName("RouteName_settings_advanced")] SettingsAdvanced = 22,
      [pbr::OriginalName("RouteName_settings_app_filter_proxy")] SettingsAppFilterProxy = 23,
      [pbr::OriginalName("RouteName_settings_https_filtering")] SettingsHttpsFiltering = 24,
      [pbr::OriginalName("RouteName_settings_website_allowlist")] SettingsWebsiteAllowlist = 25,
      [pbr::OriginalName("RouteName_settings_website_ev_exclusions")] SettingsWebsiteEvExclusions = 26,
      /// <summary>
      /// Updates at 27 and Stories at 14 are single routes; no other member extends either name.
      /// </summary>
      [pbr::OriginalName("RouteName_updates")] Updates = 27,
      /// <summary>
      /// Protection routes fill 28 to 55, with ProtectionVpn at 67 and two further protection
      /// routes at 71 and 72 outside that block.
      /// </summary>
      [pbr::OriginalName("RouteName_protection")] Protection = 28,
      [pbr::OriginalName("RouteName_protection_ad_blocking")] ProtectionAdBlocking = 29,
      [pbr::OriginalName("RouteName_protection_language_specific_ad_blocking")] ProtectionLanguageSpecificAdBlocking = 30,
      [pbr::OriginalName("RouteName_protection_ad_blocking_user_rules")] ProtectionAdBlockingUserRules = 31,
      /// <summary>
      /// Names ending in AddOrEdit follow the user rules route they extend: 31 and 32 for ad
      /// blocking, 43 and 44 for DNS.
      /// </summary>
      [pbr::OriginalName("RouteName_protection_ad_blocking_user_rules_add_or_edit")] ProtectionAdBlockingUserRulesAddOrEdit = 32,
      [pbr::OriginalName("RouteName_protection_annoyance_blocking")] ProtectionAnnoyanceBlocking = 33,
      [pbr::OriginalName("RouteName_protection_browsing_security")] ProtectionBrowsingSecurity = 34,
      [pbr::OriginalName("RouteName_protection_parental_control")] ProtectionParentalControl = 35,
      [pbr::OriginalName("RouteName_protection_parental_control_allowlist")] ProtectionParentalControlAllowlist = 36,
      [pbr::OriginalName("RouteName_protection_parental_control_blocklist")] ProtectionParentalControlBlocklist = 37,
      [pbr::OriginalName("RouteName_protection_extensions")] ProtectionExtensions = 38,
      [pbr::OriginalName("RouteName_protection_tracking_protection")] ProtectionTrackingProtection = 39,
      /// <summary>
      /// DNS protection routes are split: 40 to 46 in one block, then ProtectionDnsServerDetails
      /// and ProtectionEditDnsServer at 54 and 55.
      /// </summary>
      [pbr::OriginalName("RouteName_protection_dns_protection")] ProtectionDnsProtection = 40,
      [pbr::OriginalName("RouteName_protection_dns_server")] ProtectionDnsServer = 41,
      [pbr::OriginalName("RouteName_protection_dns_filters")] ProtectionDnsFilters = 42,
      [pbr::OriginalName("RouteName_protection_dns_user_rules")] ProtectionDnsUserRules = 43,
      [pbr::OriginalName("RouteName_protection_dns_user_rules_add_or_edit")] ProtectionDnsUserRulesAddOrEdit = 44,
      [pbr::OriginalName("RouteName_protection_dns_allowlist")] ProtectionDnsAllowlist = 45,
      [pbr::OriginalName("RouteName_protection_dns_blocklist")] ProtectionDnsBlocklist = 46,
      /// <summary>
      /// ProtectionTrackingProtectionCustomSettings at 47 extends the name of
      /// ProtectionTrackingProtection at 39.
      /// </summary>
      [pbr::OriginalName("RouteName_protection_tracking_protection_custom_settings")] ProtectionTrackingProtectionCustomSettings = 47,
      [pbr::OriginalName("RouteName_protection_self_destruction_first_party_cookies")] ProtectionSelfDestructionFirstPartyCookies = 48,
      [pbr::OriginalName("RouteName_protection_self_destruction_third_party_cookies")] ProtectionSelfDestructionThirdPartyCookies = 49,
      [pbr::OriginalName("RouteName_protection_hide_referer_from_third_parties")] ProtectionHideRefererFromThirdParties = 50,
      [pbr::OriginalName("RouteName_protection_hide_your_user_agent")] ProtectionHideYourUserAgent = 51,
      [pbr::OriginalName("RouteName_protection_mask_your_ip_address")] ProtectionMaskYourIpAddress = 52,
      /// <summary>
      /// ProtectionProtectAgainstDpi is 53; the routes that extend its name, ClientHelloSplit and
      /// HttpSplit, are 71 and 72.
      /// </summary>
      [pbr::OriginalName("RouteName_protection_protect_against_dpi")] ProtectionProtectAgainstDpi = 53,
      [pbr::OriginalName("RouteName_protection_dns_server_details")] ProtectionDnsServerDetails = 54,
      [pbr::OriginalName("RouteName_protection_edit_dns_server")] ProtectionEditDnsServer = 55,
      /// <summary>
      /// 56 and 57 are the only AppsManagement routes.
      /// </summary>
      [pbr::OriginalName("RouteName_apps_management")] AppsManagement = 56,
      [pbr::OriginalName("RouteName_apps_management_separate_app")] AppsManagementSeparateApp = 57,
      /// <summary>
      /// SettingsAdvanced is 22, but the nine routes extending its name fill 58 to 66 in one block.
      /// </summary>
      [pbr::OriginalName("RouteName_settings_advanced_exclude_apps_from_filtering")] SettingsAdvancedExcludeAppsFromFiltering = 58,
      [pbr::OriginalName("RouteName_settings_advanced_exclude_ip_ranges_from_filtering")] SettingsAdvancedExcludeIpRangesFromFiltering = 59,
      [pbr::OriginalName("RouteName_settings_advanced_tcp_keepalive_for_outgoing_sockets")] SettingsAdvancedTcpKeepaliveForOutgoingSockets = 60,
      [pbr::OriginalName("RouteName_settings_advanced_fragmentation_delay")] SettingsAdvancedFragmentationDelay = 61,
      [pbr::OriginalName("RouteName_settings_advanced_use_fallback_dns_servers")] SettingsAdvancedUseFallbackDnsServers = 62,
      [pbr::OriginalName("RouteName_settings_advanced_custom_bootstrap_addresses")] SettingsAdvancedCustomBootstrapAddresses = 63,
      [pbr::OriginalName("RouteName_settings_advanced_blocking_mode_for_dns_rules")] SettingsAdvancedBlockingModeForDnsRules = 64,
      [pbr::OriginalName("RouteName_settings_advanced_excluded_wifi_networks")] SettingsAdvancedExcludedWifiNetworks = 65,
      [pbr::OriginalName("RouteName_settings_advanced_filter_secure_dns")] SettingsAdvancedFilterSecureDns = 66,
      [pbr::OriginalName("RouteName_protection_vpn")] ProtectionVpn = 67,
      [pbr::OriginalName("RouteName_settings_import")] SettingsImport = 68,
      [pbr::OriginalName("RouteName_settings_network_driver")] SettingsNetworkDriver = 69,
      [pbr::OriginalName("RouteName_settings_support_logs")] SettingsSupportLogs = 70,
      [pbr::OriginalName("RouteName_protection_protect_against_dpi_client_hello_split")] ProtectionProtectAgainstDpiClientHelloSplit = 71,
      [pbr::OriginalName("RouteName_protection_protect_against_dpi_http_split")] ProtectionProtectAgainstDpiHttpSplit = 72,
      [pbr::OriginalName("RouteName_settings_filter_ev_certificate")] SettingsFilterEvCertificate = 73,
    }
}
