/*
 * Sets the Enabled flag to true on a fixed set of WindowsAdvancedSettings entries in the updated
 * configuration and leaves every Value untouched. Apply returns early when there is no
 * WindowsAdvancedSettings. Otherwise it passes each entry to an Enable overload chosen by the
 * entry's declared type. Entries inside nested containers are reached with ?., so a missing
 * container yields null. Every overload ignores null, so absent entries are skipped rather than
 * created.
 */
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;

namespace Sollenix.Service.Upgrade.Migration;

/// <summary>
/// Migration to set Enable flag in advanced settings
/// </summary>
[MigrationConfig(29, nameof(MigrationEnableAllAdvancedSettings), version: NewVersion)]
public class MigrationEnableAllAdvancedSettings : IMigration<SettingsConfiguration>
{
    /// <summary>
    /// The same version string as MigrationAdvancedSettingsToWindowsAdvancedSettings2.
    /// </summary>
    private const string NewVersion = "8.0.5138";

    /// <inheritdoc />
    public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
    {
        // The ?. covers both a null configuration and a missing settings object.
        if (updatedSettingsConfiguration?.WindowsAdvancedSettings == null)
        {
            Logger.Verbose("Updated WindowsAdvancedSettings is not present - skip the migration");
            return;
        }
                
        var updatedWindowsAdvancedSettings = updatedSettingsConfiguration.WindowsAdvancedSettings;
        // Top-level entries are read without ?.; if one of them is null, the overload's own check
        // skips it.
        Enable(updatedWindowsAdvancedSettings.EnablePopupNotifications);
        Enable(updatedWindowsAdvancedSettings.AbpFiltersDetectionEnabled);
        Enable(updatedWindowsAdvancedSettings.UseRedirectDriver);
        Enable(updatedWindowsAdvancedSettings.ShowOnStart);
        Enable(updatedWindowsAdvancedSettings.FilterLocalhost);
        Enable(updatedWindowsAdvancedSettings.EnableHarWriting);
        Enable(updatedWindowsAdvancedSettings.ShowQuic);
        Enable(updatedWindowsAdvancedSettings.BlockJava);
        // FilterSecureDns_ is the flag inside the FilterSecureDns container; a missing container
        // passes null, which is skipped.
        Enable(updatedWindowsAdvancedSettings.FilterSecureDns?.FilterSecureDns_);
        Enable(updatedWindowsAdvancedSettings.BlockEch);
        Enable(updatedWindowsAdvancedSettings.EnableFiltersUpdateNotifications);
        Enable(updatedWindowsAdvancedSettings.FilterOnServiceStart);
        Enable(updatedWindowsAdvancedSettings.IncreaseFirstPacketSize);
        Enable(updatedWindowsAdvancedSettings.ExcludeIpRangesFromFiltering?.ExcludeIpRanges);
        Enable(updatedWindowsAdvancedSettings.TcpFastOpenBlock);
        Enable(updatedWindowsAdvancedSettings.TcpKeepaliveForOutgoingSockets?.EnableTcpKeepalive);
        Enable(updatedWindowsAdvancedSettings.EnableHttp3Filtering);
        Enable(updatedWindowsAdvancedSettings.BlockBrowserFlash);
        Enable(updatedWindowsAdvancedSettings.HttpSpaceJuggling);
        Enable(updatedWindowsAdvancedSettings.EnforceCertificateTransparency);
        Enable(updatedWindowsAdvancedSettings.EnableOcspCheck);
        Enable(updatedWindowsAdvancedSettings.EnableEch);
        Enable(updatedWindowsAdvancedSettings.EnableServfailOnUpstreamsFailure);
        Enable(updatedWindowsAdvancedSettings.EnableDnsTransparent);
        Enable(updatedWindowsAdvancedSettings.EnableHttp3ForDns);
        Enable(updatedWindowsAdvancedSettings.EnableParallelUpstreamQueries);
        Enable(updatedWindowsAdvancedSettings.CompressHttpBody);
        Enable(updatedWindowsAdvancedSettings.ExcludeAppsFromFiltering?.FilteringExcludePath);
        // Each call binds at compile time to the overload matching the entry's declared type. An
        // entry whose type has no overload would not compile, so adding a new setting type means
        // adding an overload below.
        Enable(updatedWindowsAdvancedSettings.BlockingModeForDnsRules?.CustomIpv4Address);
        Enable(updatedWindowsAdvancedSettings.BlockingModeForDnsRules?.CustomIpv6Address);
        Enable(updatedWindowsAdvancedSettings.DnsFallback?.CustomTimeout);
        Enable(updatedWindowsAdvancedSettings.TcpKeepaliveForOutgoingSockets?.TcpKeepaliveIdleInterval);
        Enable(updatedWindowsAdvancedSettings.TcpKeepaliveForOutgoingSockets?.TcpKeepaliveTimeoutSeconds);
        Enable(updatedWindowsAdvancedSettings.ClientHelloSplitFragmentSize);
        Enable(updatedWindowsAdvancedSettings.HttpSplitFragmentSize);
        Enable(updatedWindowsAdvancedSettings.FragmentationDelay);
        Enable(updatedWindowsAdvancedSettings.DnsFallback?.CustomFallbacks);
        Enable(updatedWindowsAdvancedSettings.DnsCustomBootstraps);
        Enable(updatedWindowsAdvancedSettings.DnsFallback?.Exclusions);
        Enable(updatedWindowsAdvancedSettings.ExcludeIpRangesFromFiltering?.ExcludedIpRangesList);
        Enable(updatedWindowsAdvancedSettings.WifiExclusionsDns);
        Enable(updatedWindowsAdvancedSettings.BlockingModeForDnsRules?.DnsBlockingMode);
        Enable(updatedWindowsAdvancedSettings.BlockingModeForDnsRules?.AdblockBlockingMode);
        Enable(updatedWindowsAdvancedSettings.DnsFallback?.Mode);
        // This list is the full set touched; any setting not named here keeps its Enabled flag as
        // it was.
        Enable(updatedWindowsAdvancedSettings.FilterSecureDns?.SecureDnsFilteringMethod);

        // Logged whether or not any entry was null and skipped.
        Logger.Info("All advanced settings now have Enable flag set to true and should be visible to the user");
    }

    /// <summary>
    /// Every overload works the same way: a null setting is ignored, otherwise only Enabled is set,
    /// so calling it twice gives the same result.
    /// </summary>
    private static void Enable(BooleanAdvancedSetting setting)
    {
        if (setting != null)
        {
            setting.Enabled = true;
        }
    }
    
    /// <summary>
    /// The same null rule, for string settings.
    /// </summary>
    private static void Enable(StringAdvancedSetting setting)
    {
        if (setting != null)
        {
            setting.Enabled = true;
        }
    }
    
    /// <summary>
    /// The same null rule, for uint settings, including the keepalive intervals and fragmentation
    /// values.
    /// </summary>
    private static void Enable(Uint32AdvancedSetting setting)
    {
        if (setting != null)
        {
            setting.Enabled = true;
        }
    }
    
    /// <summary>
    /// The same null rule, for list settings such as the exclusion and fallback lists.
    /// </summary>
    private static void Enable(RepeatedStringAdvancedSetting setting)
    {
        if (setting != null)
        {
            setting.Enabled = true;
        }
    }

    /// <summary>
    /// Used for both the DNS blocking mode and the adblock blocking mode.
    /// </summary>
    private static void Enable(BlockingModeAdvancedSetting setting)
    {
        if (setting != null)
        {
            setting.Enabled = true;
        }
    }

    /// <summary>
    /// Used only for the DNS fallback mode.
    /// </summary>
    private static void Enable(DnsFallbackModeAdvancedSetting setting)
    {
        if (setting != null)
        {
            setting.Enabled = true;
        }
    }
    
    /// <summary>
    /// Used only for the secure DNS filtering method.
    /// </summary>
    private static void Enable(SecureDnsFilteringMethodAdvancedSetting setting)
    {
        if (setting != null)
        {
            setting.Enabled = true;
        }
    }
}
