using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema1Strategy
{
    // The schema-1 link's resources, which the first commit reads by name and does not hold. The URL keys are
    // the shared settings keys of the same meaning (SettingsKeyBase), the property keys the names the parser
    // sets by reflection, the texts written from their names.

    /// <summary>
    /// Schema-1 link parameters, property names and messages.
    /// </summary>
    internal static class Resources
    {
        internal const string SERVICE_SETTINGS_URL_SCHEMA_1_STRATEGY_SCHEMA_VERSION = Settings.UrlSchema1;

        internal const string ATTR_FILTERS_ENABLED = SettingsKeyBase.REGULAR_FILTERS_KEY;
        internal const string ATTR_URL_FILTERS = SettingsKeyBase.CUSTOM_FILTERS_KEY;
        internal const string ATTR_DNS_FILTERS = SettingsKeyBase.DNS_REGULAR_FILTERS_KEY;
        internal const string ATTR_STEALTH_MODE_ENABLED = SettingsKeyBase.STEALTH_MODE_KEY;
        internal const string ATTR_BLOCK_BROWSER_FLASH_ENABLED = SettingsKeyBase.BLOCK_BROWSER_FLASH_KEY;
        internal const string ATTR_BLOCK_JAVA = SettingsKeyBase.BLOCK_BROWSER_JAVA_KEY;
        internal const string ATTR_PARENTAL_CONTROL_ENABLED = SettingsKeyBase.IS_PARENTAL_CONTROL_ENABLED_KEY;
        internal const string ATTR_SAFEBROWSING_ENABLED = "parental_control.safebrowsing";
        internal const string ATTR_SAFESEARCH_ENABLED = SettingsKeyBase.IS_SAFE_SEARCH_ENABLED_KEY;
        internal const string ATTR_DNS_ENABLED = SettingsKeyBase.IS_DNS_ENABLED_KEY;
        internal const string ATTR_DNS_SERVER = SettingsKeyBase.DNS_SERVERS_KEY;
        internal const string ATTR_EXTENSIONS_ENABLED = SettingsKeyBase.EXTENSIONS_ENABLED_KEY;
        internal const string ATTR_INSTALLED_EXTENSIONS = SettingsKeyBase.EXTENSIONS_KEY;

        internal const string KEY_IS_STEALTH_MODE_ENABLED = nameof(ProtectionSettings.IsStealthModeEnabled);
        internal const string KEY_IS_PARENTAL_CONTROL_ENABLED = nameof(ProtectionSettings.IsParentalControlEnabled);
        internal const string KEY_IS_EXTENSIONS_ENABLED = nameof(ProtectionSettings.IsExtensionsEnabled);
        internal const string KEY_SAFEBROWSING_ENABLED = "IsSafebrowsingEnabled";
        internal const string KEY_SAFESEARCH_ENABLED = nameof(ParentalControlSettings.IsSafeSearchEnabled);

        internal const string ERR_URL_IMPORT_USER_SETTINGS_FAILED = "Import of the user settings from the URL failed";
        internal const string ERR_FAILED_TO_PARSE_PROTECTION_SETTINGS = "Failed to parse the protection settings";
        internal const string ERR_URL_IMPORT_NEW_EXTENSIONS_FAILED = "Import of the new extensions from the URL failed";
        internal const string ERR_FAILED_TO_PARSE_SETTINGS = "Failed to parse the settings";
        internal const string ERR_FAILED_TO_PARSE_URL_FILTERS = "Failed to parse the URL filters";
        internal const string ERR_FAILED_TO_PARSE_CUSTOM_URL_FILTERS = "Failed to parse the custom URL filters";

        internal const string CYVINIX_TRACE_NO_NEED_TO_SET_EXTENSIONS_PARAMETERS = "No need to set extensions parameters";
        internal const string CYVINIX_TRACE_NO_EXTENSIONS_URLS = "No extensions URLs";
        internal const string CYVINIX_TRACE_NO_NEED_TO_SET_STRING_LIST_PARAMETER = "No need to set string list parameter";
    }

    /// <summary>
    /// The schema-1 link's version and its parameter syntax (the one UrlUtils reads: key=value pairs joined by '&amp;').
    /// </summary>
    internal static class Settings
    {
        internal const string UrlSchema1 = "1";
        internal const string UrlParameterSeparator = "&";
        internal const string UrlValueSeparator = "=";
        internal const string UrlParameterTrue = UrlValueSeparator + "true";
    }
}
