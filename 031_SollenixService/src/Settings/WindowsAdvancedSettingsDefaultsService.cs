/*
 * Fills gaps in a WindowsAdvancedSettings object with defaults taken from the core library's
 * default filtering settings and the DNS proxy's default settings. A static map from property name
 * to factory lambda drives the fill. FillMissedFields walks the type's public properties by
 * reflection. For each mapped property that is null, it invokes the factory and writes the result
 * back. SetupInitialDefaults runs that pass. It then copies the domains given earlier through
 * SetDefaultFallbackDomains into the DNS fallback exclusion list, but only when that list is
 * empty.
 */
using System;
using System.Collections.Generic;
using SolleNix.Utils.Base.Logging;
using Sollenix.Commons.Application;
using Sollenix.Commons.Localization;
using Sollenix.Core;
using Sollenix.Dns.AGDnsApi;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Dns.DnsProxyServer;
using System.Reflection;
using System.Linq;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Common;
using SolleNix.Utils.Lang;
using StringUtils = SolleNix.Utils.Common.StringUtils;

// ReSharper disable once CheckNamespace
namespace Sollenix.Service.Settings;

public class WindowsAdvancedSettingsDefaultsService : IWindowsAdvancedSettingsDefaultsService
{
    /// <summary>
    /// Starts empty, so SetupInitialDefaults adds no exclusions until SetDefaultFallbackDomains has
    /// been called. The list reference is stored as passed, so later changes the caller makes to
    /// that list show up here.
    /// </summary>
    private List<string> _defaultFallbackDomains = new();

    /// <summary>
    /// These tags are compared without regard to case against both the application language and the
    /// chosen locale. A match on either one turns the localhost filtering default off.
    /// </summary>
    private static readonly string[] RuRuSystemLanguages =
    {
        "ru-RU",
        "RuRu",
        "RURU",
    };

    /// <summary>
    /// Each factory runs only when its property is found null, so default values are fetched from
    /// the libraries at fill time, not when the class loads. Keys come from nameof, so they match
    /// the property names that reflection reports. A property with no entry here is never filled.
    /// </summary>
    private static readonly Dictionary<string, Func<object>> DefaultValuesMapping = new()
    {
        { nameof(WindowsAdvancedSettings.EnableDnsTransparent), () => new BooleanAdvancedSetting(CoreLibs.GetDefaultFilteringSettings().FilterDnsTransparently) },
        { nameof(WindowsAdvancedSettings.IncreaseFirstPacketSize), () => new BooleanAdvancedSetting(CoreLibs.GetDefaultFilteringSettings().IncreaseFirstPacketSizeEnabled) },
        { nameof(WindowsAdvancedSettings.BlockingModeForDnsRules), () => new BlockingModeForDnsRules { DnsBlockingMode = new BlockingModeAdvancedSetting((DnsBlockingMode)DnsProxyServer.GetDefaultDnsProxySettings().AdblockRulesBlockingMode.ToInt()) } },
        { nameof(WindowsAdvancedSettings.TcpKeepaliveForOutgoingSockets), () => new TcpKeepaliveForOutgoingSockets {
            EnableTcpKeepalive = new BooleanAdvancedSetting(CoreLibs.GetDefaultFilteringSettings().KeepAliveEnabled),
            TcpKeepaliveIdleInterval = new Uint32AdvancedSetting((uint)CoreLibs.GetDefaultFilteringSettings().KeepAliveIntervalSecs),
            TcpKeepaliveTimeoutSeconds = new Uint32AdvancedSetting((uint)CoreLibs.GetDefaultFilteringSettings().KeepAliveTimeoutSecs) } },
        { nameof(WindowsAdvancedSettings.EnableHttp3Filtering), () => new BooleanAdvancedSetting(CoreLibs.GetDefaultFilteringSettings().Http3FilteringEnabled) },
        { nameof(WindowsAdvancedSettings.ClientHelloSplitFragmentSize), () => new Uint32AdvancedSetting(CoreLibs.GetDefaultFilteringSettings().ClientHelloSplitFragmentSize) },
        { nameof(WindowsAdvancedSettings.FragmentationDelay), () => new Uint32AdvancedSetting(CoreLibs.GetDefaultFilteringSettings().SplitDelayMs) },
        { nameof(WindowsAdvancedSettings.EnforceCertificateTransparency), () => new BooleanAdvancedSetting(CoreLibs.GetDefaultFilteringSettings().EnforceCertificateTransparency) },
        { nameof(WindowsAdvancedSettings.EnableOcspCheck), () => new BooleanAdvancedSetting(CoreLibs.GetDefaultFilteringSettings().OcspCheckEnabled) },
        { nameof(WindowsAdvancedSettings.EnableEch), () => new BooleanAdvancedSetting(CoreLibs.GetDefaultFilteringSettings().EnableEch) },
        { nameof(WindowsAdvancedSettings.EnableServfailOnUpstreamsFailure), () => new BooleanAdvancedSetting(DnsProxyServer.GetDefaultDnsProxySettings().EnableServfailOnUpstreamsFailure) },
        { nameof(WindowsAdvancedSettings.FilterSecureDns), () => new FilterSecureDns { SecureDnsFilteringMethod = new SecureDnsFilteringMethodAdvancedSetting(CoreLibs.GetDefaultFilteringSettings().FilterSecureDnsTransparently ? SecureDnsFilteringMethod.FilterTransparently : SecureDnsFilteringMethod.DropRequests) } },
        { nameof(WindowsAdvancedSettings.EnableHttp3ForDns), () => new BooleanAdvancedSetting(DnsProxyServer.GetDefaultDnsProxySettings().EnableHttp3) },
        { nameof(WindowsAdvancedSettings.EnableParallelUpstreamQueries), () => new BooleanAdvancedSetting(DnsProxyServer.GetDefaultDnsProxySettings().EnableParallelUpstreamQueries) },
        { nameof(WindowsAdvancedSettings.CompressHttpBody), () => new BooleanAdvancedSetting(CoreLibs.GetDefaultFilteringSettings().CompressHttpBody) },
        { nameof(WindowsAdvancedSettings.HttpSplitFragmentSize), () => new Uint32AdvancedSetting(CoreLibs.GetDefaultFilteringSettings().HttpSplitFragmentSize) },
        { nameof(WindowsAdvancedSettings.HttpSpaceJuggling), () => new BooleanAdvancedSetting(CoreLibs.GetDefaultFilteringSettings().HttpSpaceJugglingEnabled) },
        { nameof(WindowsAdvancedSettings.FilterLocalhost), () => new BooleanAdvancedSetting(SetUpDefaultFilterLocalhostValue()) },
        { nameof(WindowsAdvancedSettings.DnsFallback), () => new DnsFallbackSettings { EnableOnUpstreamsFailure = new BooleanAdvancedSetting(DnsProxyServer.GetDefaultDnsProxySettings().EnableFallbackOnUpstreamsFailure) } },
    };

    /// <summary>
    /// Returns false for a Microsoft Store build. Otherwise it returns true unless the application
    /// language tag or the locale picked from the supported locales matches a tag in
    /// RuRuSystemLanguages. For example, an application language of "ru-RU" gives false, while
    /// "en-US" for both tags gives true.
    /// </summary>
    private static bool SetUpDefaultFilterLocalhostValue()
    {
        if (ApplicationUtils.IsMsStoreBuild())
        {
            Logger.Trace("MS Store build won't set up filter_localhost.");

            return false;
        }

        var applicationLanguageTag = Localization.ApplicationLanguage.IetfLanguageTag;
        var currentLocaleTag = LocalizationUtils.GetAppropriateLocale(Localization.SUPPORTED_LOCALES, null).IetfLanguageTag;

        var shouldEnableFilterLocalhost = !RuRuSystemLanguages.Any(x =>
            StringUtils.EqualsIgnoreCase(x, applicationLanguageTag) ||
            StringUtils.EqualsIgnoreCase(x, currentLocaleTag));

        Logger.Info("Filter localhost default value: [{0}], English: [{1}], Russian [{2}].",
            shouldEnableFilterLocalhost, currentLocaleTag, applicationLanguageTag);

        return shouldEnableFilterLocalhost;
    }

    public void SetupInitialDefaults(WindowsAdvancedSettings windowsAdvancedSettings)
    {
        // Null input is left as it is and nothing is filled in.
        if (windowsAdvancedSettings is null)
            return;

        // This pass must run first because it creates DnsFallback when it is null, and the next
        // line dereferences DnsFallback.
        FillMissedFields(windowsAdvancedSettings);

        // Exclusions the user already has are kept. Defaults go only into an empty list, so
        // repeated calls don't add the default domains twice.
        if (windowsAdvancedSettings.DnsFallback.Exclusions.Value.Any())
            return;

        windowsAdvancedSettings.DnsFallback.Exclusions.Value.AddRange(_defaultFallbackDomains);
    }

    private static void FillMissedFields(WindowsAdvancedSettings instance)
    {
        // Reflection covers every public property of the type, but only the names found in
        // DefaultValuesMapping are acted on.
        foreach (var property in typeof(WindowsAdvancedSettings).GetProperties())
        {
            var propertyName = property.Name;

            // A mapped property that already holds a value is kept, and a null property with no
            // mapping stays null.
            if (DefaultValuesMapping.ContainsKey(propertyName) && property.GetValue(instance) == null)
            {
                var defaultValue = DefaultValuesMapping[propertyName].Invoke();
                property.SetValue(instance, defaultValue);
                Logger.Info("Property [{0}] is null, setting default value [{1}].", propertyName, defaultValue);
            }
        }
    }

    /// <summary>
    /// Each call replaces the previous list. The new list takes effect at the next
    /// SetupInitialDefaults call.
    /// </summary>
    public void SetDefaultFallbackDomains(List<string> defaultFallbackDomains)
    {
        _defaultFallbackDomains = defaultFallbackDomains;
    }
}
