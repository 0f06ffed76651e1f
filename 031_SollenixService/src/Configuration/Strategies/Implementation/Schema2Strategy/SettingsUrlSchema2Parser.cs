/*
 * Reads a schema-2 settings link back into a new EntireConfiguration. Parse first creates the
 * configuration with its nested settings objects in place. It then runs one step per section (ad
 * blocking, browsing security with stealth mode, DNS, extensions, filter ids, DNS filters), each
 * reading its keys through UrlUtils.GetQueryFragmentParameter and writing into that shared object.
 * An absent key turns the ad-blocking and DNS flags false and gives empty filter lists. Errors in
 * the steps that have try blocks are logged and rethrown as ImportUserConfigurationException, and
 * the last step maps the finished ProtectionSettings to a tracking protection preset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Settings;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Service.Configuration.Strategies.Interfaces;
using Sollenix.Service.Exceptions;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Network;
using SolleNix.Utils.Base.Utils;
using SettingsConfiguration = Sollenix.Global.Settings.SettingsConfiguration;

namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema2Strategy;

/// <summary>
/// Settings URL parser class for schema 2
/// </summary>
public class SettingsUrlSchema2Parser : SettingsUrlParserBase
{
    /// <summary>
    /// Resolves the DNS server and the extension metadata from strings taken out of the link.
    /// </summary>
    private readonly IGenericStrategyService genericStrategyService;
    /// <summary>
    /// Maps the parsed ProtectionSettings to a tracking preset in the final step.
    /// </summary>
    private readonly IMapper<ProtectionSettings, TrackingProtectionSettingsPreset> trackingPresetMapper;

    /// <summary>
    /// Ctor
    /// </summary>
    /// <param name="genericStrategyService">See <see cref="IGenericStrategyService"/></param>
    public SettingsUrlSchema2Parser(IGenericStrategyService genericStrategyService, IMapper<ProtectionSettings, TrackingProtectionSettingsPreset> trackingPresetMapper)
    {
        this.genericStrategyService = genericStrategyService;
        this.trackingPresetMapper = trackingPresetMapper;
    }

    /// <inheritdoc />
    public override string SchemaVersion => SettingsSchema.V2;

    public override EntireConfiguration Parse(string settingsUrl)
    {
        // The nested objects created here let later steps write StealthModeSettings,
        // AntiDpiConfiguration and DnsSettings.CustomDnsServers without null checks;
        // WindowsAdvancedSettings is left null and created only on demand.
        var userConfiguration = CreateEmptyConfiguration();
        ParseAdBlockerState(settingsUrl, userConfiguration);
        ParseBrowsingSecuritySettings(settingsUrl, userConfiguration);
        ParseDnsSettings(settingsUrl, userConfiguration.DnsSettings);
        ParseExtensions(settingsUrl, userConfiguration);
        ParseFilterListIds(settingsUrl, userConfiguration);
        ParseUseSolleNixDnsParameter(settingsUrl, userConfiguration);
        // This must stay last, because it reads IsStealthModeEnabled and the AntiDpiConfiguration
        // that the browsing security step has filled in.
        ApplyTrackingPresetMapping(userConfiguration);

        return userConfiguration;
    }

    /// <summary>
    /// Creates an empty configuration
    /// </summary>
    /// <returns>An empty configuration</returns>
    private EntireConfiguration CreateEmptyConfiguration()
    {
        return new EntireConfiguration
        {
            ProtectionSettings = new ProtectionSettings
            {
                StealthModeSettings = new StealthModeSettings
                {
                    AntiDpiConfiguration = new AntiDpiConfiguration()
                },
                ParentalControlSettings = new ParentalControlSettings()
            },
            DnsSettings = new DnsSettings
            {
                CustomDnsServers = new List<DnsServerExt>()
            }
        };
    }

    /// <summary>
    /// Parses ad blocker state
    /// </summary>
    /// <param name="settingsUrl">Settings URL</param>
    /// <param name="settingsConfiguration">Settings configuration</param>
    private void ParseAdBlockerState(string settingsUrl, SettingsConfiguration settingsConfiguration)
    {
        Logger.InfoBeforeCall();

        var param1 = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.IS_ADBLOCKING_ENABLED_KEY);
        // A missing key means ad blocking is off.
        if (string.IsNullOrEmpty(param1))
        {
            settingsConfiguration.ProtectionSettings.IsAdBlockerEnabled = false;
            return;
        }

        // Convert.ToBoolean accepts "true" or "false" in any case and throws FormatException on
        // anything else. This method has no try block, so that exception reaches the caller
        // unwrapped.
        settingsConfiguration.ProtectionSettings.IsAdBlockerEnabled = Convert.ToBoolean(param1);

        Logger.InfoAfterCall();
    }

    /// <summary>
    /// Parses DNS filters parameters
    /// </summary>
    /// <param name="settingsUrl">Settings URL</param>
    /// <param name="userConfiguration">User configuration</param>
    private void ParseUseSolleNixDnsParameter(string settingsUrl, EntireConfiguration userConfiguration)
    {
        Logger.InfoBeforeCall();

        // Set DNS filters on/off
        SetBooleanParameter(userConfiguration.DnsSettings, nameof(DnsSettings.DnsFiltersEnabled), SettingsKey.DNS_FILTERS_ENABLED_KEY, settingsUrl);

        // Parse enabled DNS filters
        userConfiguration.DnsRegularFilterList = ParseIdsList(settingsUrl, SettingsKey.DNS_REGULAR_FILTERS_KEY);

        // Parse enabled custom filters for DNS 
        userConfiguration.DnsCustomFilterList = ParseIdsList(settingsUrl, FilterSubscriptionType.Dns, SettingsKey.DNS_CUSTOM_FILTERS_KEY);

        // If custom filters not found, then try to get them from DNS_FILTER_IDS key
        if (userConfiguration.DnsCustomFilterList.Count == 0)
        {
            // The regular DNS key is read a second time through the custom-filter regex, and its
            // matches are kept only when the custom key produced none. A link that carries custom
            // filter entries under the regular key therefore still imports them.
            var customFiltersId = ParseIdsList(settingsUrl, FilterSubscriptionType.Dns, SettingsKey.DNS_REGULAR_FILTERS_KEY);
            if (customFiltersId.Count > 0)
            {
                userConfiguration.DnsCustomFilterList = customFiltersId;
            }
        }

        Logger.InfoAfterCall();
    }

    /// <summary>
    /// Parses filters parameters
    /// </summary>
    /// <param name="settingsUrl">Settings URL</param>
    /// <param name="userConfiguration">User configuration</param>
    private void ParseFilterListIds(string settingsUrl, EntireConfiguration userConfiguration)
    {
        Logger.InfoBeforeCall();

        // Parse enabled filters (FILTER_IDS)
        userConfiguration.RegularFilterList = ParseIdsList(settingsUrl, SettingsKey.REGULAR_FILTERS_KEY);

        // Parse enabled custom filters (USER_FILTER)
        userConfiguration.CustomFilterList = ParseIdsList(settingsUrl, FilterSubscriptionType.Standard,
            SettingsKey.CUSTOM_FILTERS_KEY);

        Logger.InfoAfterCall();
    }

    /// <summary>
    /// Parses custom filters list
    /// </summary>
    /// <param name="settingsUrl">Url</param>
    /// <param name="subscriptionType">Subscription type</param>
    /// <param name="param">Param</param>
    /// <returns>List of parsed custom filters</returns>
    private List<string> ParseIdsList(string settingsUrl, FilterSubscriptionType subscriptionType, string param)
    {
        try
        {
            Logger.InfoBeforeCall();

            // Returns an empty list for a missing key; otherwise the value goes through double
            // decoding and the custom-filter regex.
            var param1 = UrlUtils.GetQueryFragmentParameter(settingsUrl, param);

            if (string.IsNullOrEmpty(param1))
            {
                Logger.Verbose("Filters with type {0} were not found in settings URL", subscriptionType);
                return new List<string>();
            }

            var configuration = ParseFiltersConfigurationResult(param1, GenericStrategyService.CustomFiltersConfigurationRegex);

            Logger.InfoAfterCall();
            return configuration;
        }
        catch (Exception exception)
        {
            Logger.QuietWarn(exception, "Error on parsing DNS filters configuration");
            // Any failure, including decoding or regex errors, is logged and rethrown as
            // ImportUserConfigurationException with the original as its inner exception.
            throw new ImportUserConfigurationException("Error parsing DNS filters configuration", exception);
        }

    }

    /// <summary>
    /// Parses filter ids list from the settings url.
    /// </summary>
    private int[] ParseIdsList(string settingsUrl, string param)
    {
        try
        {
            var param1 = UrlUtils.GetQueryFragmentParameter(settingsUrl, param);
            if (string.IsNullOrEmpty(param1))
            {
                Logger.Verbose("Parameter not found");
                return new int[] { };
            }

            // Decoded once here, unlike the regex path, which decodes twice.
            var decoded = UrlUtils.UrlDecode(param1);
            var result = new List<int>();
            // Both '.' and ',' separate ids, and empty pieces are dropped: "1..2,x,3" gives [1, 2,
            // 3] plus a warning for "x".
            foreach (var item in decoded.Split(new char[] { '.', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var trimmedItem = item.Trim();
                if (!int.TryParse(trimmedItem, out var id))
                {
                    Logger.Warn("Invalid filter id \"{0}\" is passed in \"{1}\"", trimmedItem, param);
                    continue;
                }

                result.Add(id);
            }

            return result.ToArray();
        }
        catch (Exception exception)
        {
            Logger.QuietWarn(exception, "Error on parsing ASN filters list");
            // Failures are wrapped the same way as in the list overload.
            throw new ImportUserConfigurationException("Error parsing ASN filters list", exception);
        }
    }

    /// <summary>
    /// Parses extension parameters
    /// </summary>
    /// <param name="settingsUrl">Settings URL</param>
    /// <param name="userConfiguration">User configuration</param>
    private void ParseExtensions(string settingsUrl, EntireConfiguration userConfiguration)
    {
        try
        {
            Logger.InfoBeforeCall();

            // '_ext' added to avoid intersection with USER_FILTER
            var extensionUrls = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.EXTENSIONS_USERFILTER);
            // The custom-filter regex is kept for EXTENSIONS_USERFILTER. It is swapped below only
            // when that key is absent and USERSCRIPTS_KEY, the key the generator writes, is read
            // instead.
            var regex = GenericStrategyService.CustomFiltersConfigurationRegex;

            // try scripts URL extension only if there is no userfilter
            if (string.IsNullOrEmpty(extensionUrls))
            {
                extensionUrls = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.USERSCRIPTS_KEY);
                // Update regex
                regex = GenericStrategyService.CustomUserscriptConfigurationRegex;
            }

            var parsedUserScripts = ParseFiltersConfigurationResult(extensionUrls, regex);

            // A null result from the service becomes an empty list, so the Count check below is
            // safe.
            var extensionsMetadata = genericStrategyService.GetExtensionsFromUrls(parsedUserScripts) ?? new List<UserscriptMeta>();

            userConfiguration.UserscriptsMeta = extensionsMetadata;

            // With the flag missing, extensions count as enabled whenever at least one extension
            // was resolved. With it present, Convert.ToBoolean decides, so "false" disables even
            // resolved extensions.
            var extensionsEnabledParam = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.EXTENSIONS_ENABLED_KEY);

            // for compatability with old links, we are using old logic if extension param is missing
            userConfiguration.ProtectionSettings.IsExtensionsEnabled = string.IsNullOrEmpty(extensionsEnabledParam)
                                                                       ? extensionsMetadata.Count > 0
                                                                       : Convert.ToBoolean(extensionsEnabledParam);

            Logger.InfoAfterCall();
        }

        catch (Exception exception)
        {
            Logger.QuietWarn(exception, "Error on parsing extensions");
            throw new ImportUserConfigurationException("Error on parsing extensions", exception);
        }
    }

    #region Private methods

    /// <summary>
    /// Parses scriptlet result by regex
    /// </summary>
    /// <param name="configurationString">Extension configuration string (from user's settings URL)</param>
    /// <param name="regex">Filter configuration regex to use (either for custom filters or userscripts)</param>
    /// <returns>List of strings parsed by customfilters regex</returns>
    private List<string> ParseFiltersConfigurationResult(string configurationString, Regex regex)
    {
        // Extension might be url, so 2 encoded must be perform before regex parsing.
        var parsedUserscripts = new List<string>();
        if (string.IsNullOrEmpty(configurationString))
        {
            Logger.Verbose("Extensions with type {0} were not found in settings URL", regex);
            return parsedUserscripts;
        }

        // Decoding twice turns "%2520" into "%20" and then into a space.
        var decodedConfigurationString = UrlUtils.UrlDecode(UrlUtils.UrlDecode(configurationString));

        Logger.Verbose("Parsing filters by regex. Encoded config: {0}, regexp type: {1}", configurationString, regex);

        var matches = regex.Matches(decodedConfigurationString);
        if (matches.Count == 0)
        {
            Logger.Info("No matches found in string {0}, regex {1}", decodedConfigurationString, regex);
            return parsedUserscripts;
        }
        foreach (Match match in matches)
        {
            if (!match.Success)
            {
                Logger.Info("No match {0}, regex {1}", match, regex);
                continue;
            }
            // Group 1 of the regex carries the value; the whole match is only logged.
            var result = match.Groups[1].Value;

            Logger.Verbose("Found match group '{0}' from full match '{1}'", result, match.Value);
            // An "abp:subscribe" group, compared without case, is dropped.
            if (StringUtils.EqualsIgnoreCase(result, "abp:subscribe"))
            {
                Logger.Verbose("Matched group is equal to abpUrlPrefix: '{0}'. It will be ignored", match.Value);
                continue;
            }

            parsedUserscripts.Add(result);
        }
        Logger.Verbose("Found {0} match(es) in string '{1}'", parsedUserscripts.Count, configurationString);

        return parsedUserscripts;
    }

    /// <summary>
    /// Parses stealth mode settings
    /// </summary>
    /// <param name="settingsUrl">Settings URL</param>
    /// <param name="userConfiguration">User configuration</param>
    private void ParseStealthModeSettings(string settingsUrl, EntireConfiguration userConfiguration)
    {
        var protectionSettings = userConfiguration.ProtectionSettings;

        // The stealth flag gates everything else this method reads.
        SetBooleanParameter(protectionSettings, nameof(ProtectionSettings.IsStealthModeEnabled), SettingsKey.STEALTH_MODE_KEY, settingsUrl);

        // When it is off, nothing else of the stealth group is read, including the Flash and Java
        // flags, even if the link carries them.
        if (!protectionSettings.IsStealthModeEnabled)
        {
            Logger.Verbose("Stealth mode is disabled. No parameters relevant to stealth mode will be imported");
            return;
        }

        var stealthModeSettings = protectionSettings.StealthModeSettings;

        // Reads the same key-to-property table the generator writes.
        SetBooleanParameters(SettingsParameters.Users, settingsUrl, stealthModeSettings);

        var antiDpiConfiguration = stealthModeSettings.AntiDpiConfiguration;

        SetBooleanParameter(antiDpiConfiguration, nameof(AntiDpiConfiguration.Enabled), SettingsKey.ANTI_DPI_ENABLED_KEY, settingsUrl);

        SetStealthModePairedParameters(stealthModeSettings, settingsUrl);

        var baseBlockFlash = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.BLOCK_BROWSER_FLASH_KEY);
        var baseBlockJava = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.BLOCK_BROWSER_JAVA_KEY);

        if (!string.IsNullOrEmpty(baseBlockFlash) || !string.IsNullOrEmpty(baseBlockJava))
        {
            // The Windows advanced settings are created only when Flash or Java is present.
            // Otherwise they stay null on the parsed configuration. A new message has no setting
            // messages yet, so the one written is created here.
            if (userConfiguration.WindowsAdvancedSettings == null)
            {
                userConfiguration.WindowsAdvancedSettings = new WindowsAdvancedSettings();
            }

            var windowsSettings = userConfiguration.WindowsAdvancedSettings;

            // ??= creates the setting only if it does not exist, so an existing object is updated
            // in place.
            if (!string.IsNullOrEmpty(baseBlockFlash))
            {
                (windowsSettings.BlockBrowserFlash ??= new BooleanAdvancedSetting()).Value = Convert.ToBoolean(baseBlockFlash);
            }

            if (!string.IsNullOrEmpty(baseBlockJava))
            {
                (windowsSettings.BlockJava ??= new BooleanAdvancedSetting()).Value = Convert.ToBoolean(baseBlockJava);
            }
        }
    }

    /// <summary>
    /// Parses DNS settings
    /// </summary>
    /// <param name="settingsUrl">Settings URL</param>
    /// <param name="dnsSettings">DNS settings</param>
    private void ParseDnsSettings(string settingsUrl, DnsSettings dnsSettings)
    {
        Logger.InfoBeforeCall();

        var param1 = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.IS_DNS_ENABLED_KEY);
        // A missing DNS flag turns DNS off and skips the server key entirely.
        if (string.IsNullOrEmpty(param1))
        {
            dnsSettings.IsEnabled = false;
        }
        else
        {
            dnsSettings.IsEnabled = Convert.ToBoolean(param1);

            var param2 = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.DNS_SERVERS_KEY);
            // With the DNS flag present but no server key, SelectedDnsServer keeps its default.
            if (string.IsNullOrEmpty(param2))
            {
                return;
            }

            // The service resolves the server value, either upstreams or the marker the generator
            // writes for Id 0, using CustomDnsServers, which is still the empty list from
            // CreateEmptyConfiguration.
            var selectedDns = genericStrategyService.GetDnsServer(param2, dnsSettings.CustomDnsServers);
            dnsSettings.SelectedDnsServer = selectedDns;

            Logger.InfoAfterCall();
        }
    }

    /// <summary>
    /// Parses browsing security settings
    /// </summary>
    /// <param name="settingsUrl">Settings URL</param>
    /// <param name="userConfiguration">User configuration</param>
    private void ParseBrowsingSecuritySettings(string settingsUrl, EntireConfiguration userConfiguration)
    {
        try
        {
            Logger.InfoBeforeCall();

            // Stealth mode is parsed inside this try block, so its failures are also reported as
            // browsing security errors.
            ParseStealthModeSettings(settingsUrl, userConfiguration);

            var protectionSettings = userConfiguration.ProtectionSettings;

            // The inherited SetBrowsingSecurityParameters reads the browsing security keys into
            // protectionSettings.
            SetBrowsingSecurityParameters(settingsUrl, protectionSettings);

            Logger.InfoAfterCall();
        }
        catch (Exception exception)
        {
            Logger.QuietWarn(exception, "Error on parsing browsing security parameters");
            throw new ImportUserConfigurationException("Error on parsing browsing security parameters", exception);
        }
    }

    /// <summary>
    /// Fills tracking protection presets after a given configuration is generated
    /// </summary>
    /// <param name="settings">Generated user configuration</param>
    private void ApplyTrackingPresetMapping(EntireConfiguration settings)
    {
        var protectionSettings = settings.ProtectionSettings;

        if (protectionSettings == null)
        {
            Logger.Warn("Protection settings are null. Could not map tracking protection settings.");
            return;
        }

        // The mapper may return null; the preset is then stored as null, while the general
        // tracking settings below are still set.
        var trackingPresetResult = trackingPresetMapper.Map(protectionSettings);

        if (trackingPresetResult != null)
        {
            // The anti-DPI settings are taken from stealth mode, or a new default object is used
            // when the stealth settings are missing.
            trackingPresetResult.AntiDpiConfiguration = protectionSettings.StealthModeSettings?.AntiDpiConfiguration ?? new ();
        }
        else
        {
            Logger.Warn($"Could not map tracking protection presets. The ");
        }

        settings.TrackingProtectionSettingsPreset = trackingPresetResult;

        // General tracking protection follows the stealth flag and is always set to Basic level.
        settings.GeneralTrackingProtectionSettings = new GeneralTrackingProtectionSettings
        {
            Enabled = protectionSettings.IsStealthModeEnabled,
            Level = TrackingSettingsLevel.Basic
        };
    }
    #endregion
}
