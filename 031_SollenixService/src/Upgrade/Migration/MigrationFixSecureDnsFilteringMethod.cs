/*
 * Repairs three WindowsAdvancedSettings values in the updated configuration that were left at
 * Unknown: the secure DNS filtering method, the DNS blocking mode and the adblock blocking mode.
 * Each Fix method leaves its setting alone when it is missing or already holds any other value, so
 * choices the user made survive. The three methods run independently of each other.
 */
using Sollenix.Core;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;

namespace Sollenix.Service.Upgrade.Migration;

/// <summary>
/// Migration to update default values of the settings properly:
/// Secure Dns Filtering method: TCP Only instead of Unspecified
/// </summary>
[MigrationConfig(31, nameof(MigrationFixSecureDnsFilteringMethod), version: NewVersion)]
public class MigrationFixSecureDnsFilteringMethod : IMigration<SettingsConfiguration>
{
    private const string NewVersion = "8.0.5353";
        
    /// <inheritdoc />
    public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
    {
        // The ?. covers both a null configuration and a missing settings object; either one ends
        // the migration with a verbose log.
        var updatedWindowsAdvancedSettings = updatedSettingsConfiguration?.WindowsAdvancedSettings;
        if (updatedWindowsAdvancedSettings == null)
        {
            Logger.Verbose("Updated WindowsAdvancedSettings is not present - skip the migration {0}", nameof(MigrationFixSecureDnsFilteringMethod));
            return;
        }
        
        FixSecureDnsFilteringMethod(updatedWindowsAdvancedSettings);
        FixDnsBlockingMode(updatedWindowsAdvancedSettings);
        FixAdblockBlockingMode(updatedWindowsAdvancedSettings);
    }

    private static void FixSecureDnsFilteringMethod(WindowsAdvancedSettings updatedWindowsAdvancedSettings)
    {
        // Only an unspecified (Unknown, the zero) value is repaired. A value the user chose is never overwritten.
        if (updatedWindowsAdvancedSettings.FilterSecureDns?.SecureDnsFilteringMethod == null
            || updatedWindowsAdvancedSettings.FilterSecureDns.SecureDnsFilteringMethod.Value != SecureDnsFilteringMethod.Unknown) 
        {
            return;
        }

        // The replacement depends on the core library's default filtering settings: when
        // FilterSecureDnsTransparently is true the method becomes AllRequests, otherwise
        // TheseProtocols.
        var shouldFilterTransparently = CoreLibs.GetDefaultFilteringSettings().FilterSecureDnsTransparently;
        var fixedSecureDnsFilteringMethod = shouldFilterTransparently
            ? SecureDnsFilteringMethod.AllRequests
            : SecureDnsFilteringMethod.TheseProtocols;
        // The whole setting object is replaced rather than only its Value, so fields of the old
        // object such as Enabled are not carried over and take whatever the constructor sets.
        updatedWindowsAdvancedSettings.FilterSecureDns.SecureDnsFilteringMethod = new SecureDnsFilteringMethodAdvancedSetting(fixedSecureDnsFilteringMethod);
        Logger.Info("Migration {0}: new SecureDnsFilteringMethod value is: {1}", nameof(MigrationFixSecureDnsFilteringMethod), fixedSecureDnsFilteringMethod);
    }

    private static void FixDnsBlockingMode(WindowsAdvancedSettings updatedWindowsAdvancedSettings)
    {
        // Uses the same rule as the filtering method: a missing container or setting, or any value
        // other than Unknown, is left as it is.
        if (updatedWindowsAdvancedSettings.BlockingModeForDnsRules?.DnsBlockingMode == null
            || updatedWindowsAdvancedSettings.BlockingModeForDnsRules.DnsBlockingMode.Value != DnsBlockingMode.Unknown)
        {
            return;
        }

        // Unlike the filtering method, both blocking modes are repaired to a fixed CustomIp, with
        // no lookup of defaults.
        var fixedDnsBlockingMode = DnsBlockingMode.CustomIp;
        updatedWindowsAdvancedSettings.BlockingModeForDnsRules.DnsBlockingMode = new BlockingModeAdvancedSetting(fixedDnsBlockingMode);
        Logger.Info("Migration {0}: new AdblockBlockingMode value is: {1}", nameof(MigrationFixSecureDnsFilteringMethod), fixedDnsBlockingMode);
    }

    private static void FixAdblockBlockingMode(WindowsAdvancedSettings updatedWindowsAdvancedSettings)
    {
        if (updatedWindowsAdvancedSettings.BlockingModeForDnsRules?.AdblockBlockingMode == null
            || updatedWindowsAdvancedSettings.BlockingModeForDnsRules.AdblockBlockingMode.Value != DnsBlockingMode.Unknown)
        {
            return;
        }

        var fixedAdblockBlockingMode = DnsBlockingMode.CustomIp;
        // Replaced as a new object, as in the two methods above, so the old Enabled flag is not
        // kept.
        updatedWindowsAdvancedSettings.BlockingModeForDnsRules.AdblockBlockingMode = new BlockingModeAdvancedSetting(fixedAdblockBlockingMode);
        Logger.Info("Migration {0}: new AdblockBlockingMode value is: {1}", nameof(MigrationFixSecureDnsFilteringMethod), fixedAdblockBlockingMode);
    }
}
