/*
 * Turns a schema-1 settings URL into a complete EntireConfiguration by reading its query or
 * fragment parameters. Parse starts from a default configuration whose nested settings objects
 * already exist, then fills sections in a fixed order. The order is: ad blocker flag, stealth mode
 * with Windows advanced options, browsing security, parental control, DNS, extensions, filter
 * lists and DNS filter lists. Absent parameters leave defaults in place or yield empty
 * collections. Failures in the protection, extensions and list sections are logged and rethrown as
 * ImportUserConfigurationException, while a malformed DNS flag escapes unwrapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Network;
using Sollenix.Commons.Model.Settings;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Configuration.Strategies.Interfaces;
using Sollenix.Service.Exceptions;

namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema1Strategy
{
    /// <summary>
    /// First settings URL schema parser
    /// </summary>
    public class SettingsUrlSchema1Parser : SettingsUrlParserBase
    {
        /// <summary>
        /// Resolves the selected DNS server and the extension URLs into configuration objects.
        /// </summary>
        private readonly IGenericStrategyService genericStrategyService;

        /// <summary>
        /// Constructor
        /// </summary>
        public SettingsUrlSchema1Parser(IGenericStrategyService genericStrategyService)
        {
            this.genericStrategyService = genericStrategyService;
        }

        /// <summary>
        /// Parent version
        /// </summary>
        public override string SchemaVersion => Resources.SERVICE_SETTINGS_URL_SCHEMA_1_STRATEGY_SCHEMA_VERSION;

        /// <summary>
        /// Parses url according to strategy and returns complete configuration
        /// </summary>
        public override EntireConfiguration Parse(string settingsUrl)
        {
            // Nested settings objects are created here so every later step can write into them
            // without null checks.
            var configuration = GetDefaultConfiguration();

            SetDefaultParameters(settingsUrl, configuration);
            // The sections are independent, except that the ad blocker flag and RegularFilterList
            // both read the same filters parameter.
            SetProtectionAndWindowsAdvanceParameters(settingsUrl, configuration);
            SetDnsSettings(settingsUrl, configuration);
            SetExtensionsParameters(settingsUrl, configuration);
            SetFiltersSettings(settingsUrl, configuration);
            SetDnsFilterParameters(settingsUrl, configuration);
            
            return configuration;
        }

        private static EntireConfiguration GetDefaultConfiguration()
        {
            return new EntireConfiguration
            {
                ProtectionSettings = new ProtectionSettings
                {
                    StealthModeSettings = new StealthModeSettings(),
                    ParentalControlSettings = new ParentalControlSettings()
                },
                DnsSettings = new DnsSettings
                {
                    CustomDnsServers = new List<DnsServerExt>()
                },
                WindowsAdvancedSettings = new WindowsAdvancedSettings()
            };
        }

        private static void SetDefaultParameters(string url, EntireConfiguration configuration)
        {
            // Only the parameter's presence matters: any non-empty value, such as "1,2", enables
            // the ad blocker. SetFiltersSettings later parses that same value into filter ids.
            var isAdBlockerEnabled = !string.IsNullOrEmpty(UrlUtils.GetQueryFragmentParameter(url, Resources.ATTR_FILTERS_ENABLED));
            configuration.ProtectionSettings.IsAdBlockerEnabled = isAdBlockerEnabled;
        }

        private void SetProtectionAndWindowsAdvanceParameters(string url, EntireConfiguration configuration)
        {
            // One try covers all three sections, so a bad value in any of them aborts the whole
            // parse with a protection-settings error instead of skipping that section.
            try
            {
                SetStealthModeParameters(url, configuration.ProtectionSettings, configuration.WindowsAdvancedSettings);
                SetBrowsingSecurityParameters(url, configuration.ProtectionSettings);
                SetParentalControlParameters(url, configuration.ProtectionSettings);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, Resources.ERR_URL_IMPORT_USER_SETTINGS_FAILED);
                throw new ImportUserConfigurationException(Resources.ERR_FAILED_TO_PARSE_PROTECTION_SETTINGS, ex);
            }
        }

        private void SetStealthModeParameters(
            string url,
            ProtectionSettings protection,
            WindowsAdvancedSettings windowsAdvancedSettings)
        {
            // The enabled flag is applied first because the other stealth parameters are read only
            // when it ends up true.
            SetBooleanParameter(protection, Resources.ATTR_STEALTH_MODE_ENABLED, Resources.KEY_IS_STEALTH_MODE_ENABLED, url);
            if (!protection.IsStealthModeEnabled)
            {
                Logger.Verbose(@"No need to set stealth mode parameters");
                return;
            }

            var stealthMode = protection.StealthModeSettings;

            SetBooleanParameters(SettingsKey.STEALTH_MODE_PARAMETERS, url, stealthMode);

            // The Flash and Java options are written only when present. Convert.ToBoolean accepts
            // "true" or "false" in any case and throws FormatException for other text, which the
            // caller wraps.
            var blockBrowserFlashValue = UrlUtils.GetQueryFragmentParameter(url, Resources.ATTR_BLOCK_BROWSER_FLASH_ENABLED);
            if (!string.IsNullOrEmpty(blockBrowserFlashValue))
            {
                windowsAdvancedSettings.BlockBrowserFlash.Value = Convert.ToBoolean(blockBrowserFlashValue);
            }
            var blockJavaValue = UrlUtils.GetQueryFragmentParameter(url, Resources.ATTR_BLOCK_JAVA);
            if (!string.IsNullOrEmpty(blockJavaValue))
            {
                windowsAdvancedSettings.BlockJava.Value = Convert.ToBoolean(blockJavaValue);
            }

            SetStealthModePairedParameters(stealthMode, url);
        }

        private void SetParentalControlParameters(string url, ProtectionSettings protection)
        {
            SetBooleanParameter(protection, Resources.ATTR_PARENTAL_CONTROL_ENABLED, Resources.KEY_IS_PARENTAL_CONTROL_ENABLED, url);
            if (!protection.IsParentalControlEnabled)
                return;

            // Safebrowsing and safe search are read only when parental control is enabled;
            // otherwise they keep their defaults.
            SetBooleanParameter(protection.ParentalControlSettings, Resources.ATTR_SAFEBROWSING_ENABLED, Resources.KEY_SAFEBROWSING_ENABLED, url);
            SetBooleanParameter(protection.ParentalControlSettings, Resources.ATTR_SAFESEARCH_ENABLED, Resources.KEY_SAFESEARCH_ENABLED, url);
        }

        private void SetDnsSettings(string url, EntireConfiguration configuration)
        {
            var dnsSettings = configuration.DnsSettings;
            var isDnsServersEnabledString = UrlUtils.GetQueryFragmentParameter(url, Resources.ATTR_DNS_ENABLED);
            
            // A missing DNS flag disables custom DNS and skips server selection.
            if (string.IsNullOrEmpty(isDnsServersEnabledString))
            {
                dnsSettings.IsEnabled = false;
                return;
            }

            // Text other than true or false throws FormatException here. This section has no
            // catch, so the exception leaves Parse unwrapped.
            var isDnsServersEnabled = Convert.ToBoolean(isDnsServersEnabledString);
            dnsSettings.IsEnabled = isDnsServersEnabled;

            var selectedServer = UrlUtils.GetQueryFragmentParameter(url, Resources.ATTR_DNS_SERVER);

            if (string.IsNullOrEmpty(selectedServer))
            {
                Logger.Verbose(@"No need to set DNS server parameters");
                return;
            }

            // The lookup receives the custom server list that GetDefaultConfiguration created
            // empty.
            var dnsServer = genericStrategyService.GetDnsServer(selectedServer, dnsSettings.CustomDnsServers);
            dnsSettings.SelectedDnsServer = dnsServer;
        }

        private void SetExtensionsParameters(string url, EntireConfiguration configuration)
        {
            try
            {
                // Extensions
                SetBooleanParameter(configuration.ProtectionSettings, Resources.ATTR_EXTENSIONS_ENABLED, Resources.KEY_IS_EXTENSIONS_ENABLED, url);

                // When extensions are disabled, UserscriptsMeta keeps its default.
                if (!configuration.ProtectionSettings.IsExtensionsEnabled)
                {
                    Resources.CYVINIX_TRACE_NO_NEED_TO_SET_EXTENSIONS_PARAMETERS.Verbose();
                    return;
                }

                if (string.IsNullOrEmpty(UrlUtils.GetQueryFragmentParameter(url, Resources.ATTR_INSTALLED_EXTENSIONS)))
                {
                    Resources.CYVINIX_TRACE_NO_EXTENSIONS_URLS.Verbose();
                    return;
                }

                // Decoding twice turns a doubly encoded value such as "a%252Cb" into "a%2Cb" and
                // then "a,b". That value splits on commas into trimmed entries, with blank ones
                // dropped.
                var extensionsUrls = UrlUtils.UrlDecode(UrlUtils.UrlDecode(
                        UrlUtils.GetQueryFragmentParameter(url, Resources.ATTR_INSTALLED_EXTENSIONS)))
                    .Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => x.Trim())
                    .Where(x => x.Length > 0)
                    .ToList();
                var extensions = genericStrategyService.GetExtensionsFromUrls(extensionsUrls);
                configuration.UserscriptsMeta = extensions;
            }
            catch (Exception ex)
            {
                // Any failure here, including one from the extension lookup, is logged and
                // rethrown with the original as inner exception.
                Logger.QuietWarn(ex, Resources.ERR_URL_IMPORT_NEW_EXTENSIONS_FAILED);
                throw new ImportUserConfigurationException(Resources.ERR_FAILED_TO_PARSE_SETTINGS, ex);
            }
        }

        private static void SetFiltersSettings(string url, EntireConfiguration configuration)
        {
            configuration.RegularFilterList = GetIntArrayParameter(url, Resources.ATTR_FILTERS_ENABLED);
            configuration.CustomFilterList = GetStringListParameter(url, Resources.ATTR_URL_FILTERS);
        }

        private static void SetDnsFilterParameters(string url, EntireConfiguration configuration)
        {
            // DNS filter ids use the same integer-list parsing as regular filters.
            configuration.DnsRegularFilterList = GetIntArrayParameter(url, Resources.ATTR_DNS_FILTERS);
        }

        private static int[] GetIntArrayParameter(string url, string parameter)
        {
            try
            {
                var parameterValueEncoded = UrlUtils.GetQueryFragmentParameter(url, parameter);

                if (string.IsNullOrEmpty(parameterValueEncoded))
                {
                    // A missing parameter yields an empty array, not null.
                    return new int[0];
                }

                // Decoded only once, unlike the string lists.
                var parameterValueDecoded = UrlUtils.UrlDecode(parameterValueEncoded);
                var intValues = new List<int>();
                // Both '.' and ',' separate ids, so "1.2,3" gives [1, 2, 3].
                var parsed = parameterValueDecoded.Split(new[] {'.', ','}, StringSplitOptions.RemoveEmptyEntries);
                foreach (var stringValue in parsed)
                {
                    var value = stringValue.Trim();
                    // Tokens that aren't integers are logged and skipped rather than failing the
                    // import, so "4,x,5" gives [4, 5].
                    if (!int.TryParse(value, out var intValue))
                    {
                        Logger.Warn(@"Can't parse value '{0}' for key '{1}'", value, parameter);
                    }
                    else
                    {
                        intValues.Add(intValue);
                    }
                }

                return intValues.ToArray();
            }
            catch (Exception ex)
            {
                // Only failures outside TryParse reach here, such as errors from the URL helpers.
                Logger.QuietWarn(ex, @"Failed to get int array parameters from url: {0}", parameter);
                throw new ImportUserConfigurationException(Resources.ERR_FAILED_TO_PARSE_URL_FILTERS, ex);
            }
        }

        private static List<string> GetStringListParameter(string url, string parameter)
        {
            try
            {
                var parameterValueEncoded = UrlUtils.GetQueryFragmentParameter(url, parameter);

                if (string.IsNullOrEmpty(parameterValueEncoded))
                {
                    Resources.CYVINIX_TRACE_NO_NEED_TO_SET_STRING_LIST_PARAMETER.Verbose();
                    return new List<string>();
                }

                // Uses the same double decoding, comma splitting and trimming as the extension URL
                // list, so " a.com , ,b.com" gives ["a.com", "b.com"].
                var parameterValueDecoded = UrlUtils.UrlDecode(UrlUtils.UrlDecode(parameterValueEncoded));
                var parameterValueSplited = parameterValueDecoded
                    .Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => x.Trim())
                    .Where(x => x.Length > 0)
                    .ToList();

                return parameterValueSplited;
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, @"Failed to string list parameters from url: {0}", parameter);
                throw new ImportUserConfigurationException(Resources.ERR_FAILED_TO_PARSE_CUSTOM_URL_FILTERS, ex);
            }
        }
    }
}
