/*
 * Copies legacy key-based advanced settings from the current configuration into the typed
 * WindowsAdvancedSettings of the updated configuration. Apply returns early when the current
 * configuration has no AdvancedSettings. Otherwise it registers the enum pairs that
 * GetEnumAdvancedSetting relies on and prepares the target object. For each migrated field it then
 * looks up the legacy entry by key through one of the Get helpers, falling back to the value the
 * target already holds. Registration has to run before any enum conversion. The target is assigned
 * back at the end because it may be a newly created object.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.Settings;
using Sollenix.Core;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Service.Models.Models;
using Sollenix.Service.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Migration to update WindowsAdvancedSettings to new scheme
    /// </summary>
    [TempWorkaround("Sollenix.Global.Model.Settings.Advanced settings is migrating additional fields to Sollenix.Global.Model.Settings.WindowsAdvancedSettings in 8.* versions")]
    [MigrationConfig(30, nameof(MigrationAdvancedSettingsToWindowsAdvancedSettings2), NewVersion)]
    public class MigrationAdvancedSettingsToWindowsAdvancedSettings2 : IMigration<SettingsConfiguration>
    {
        private const string NewVersion = "8.0.5138";
        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // The source of every value read below; nothing in the current configuration is
            // modified.
            var currentAdvancedSettings = currentSettingsConfiguration.AdvancedSettings;
            if (currentAdvancedSettings == null)
            {
                // Never should happen, so check just in case
                Logger.Verbose($@"Current settings file doesn't contain advanced setting - skip {nameof(MigrationAdvancedSettingsToWindowsAdvancedSettings2)}");
                // Returning here leaves the updated configuration exactly as it arrived, including
                // a missing WindowsAdvancedSettings.
                return;
            }

            Logger.Info($@"{nameof(MigrationAdvancedSettingsToWindowsAdvancedSettings2)} is triggered");

            // Register mapping between Sollenix.Commons.Model.Enums.HostsRuleBlockingMode and Sollenix.Global.Model.Protobuf.DnsBlockingMode
            RegisterDnsBlockingModeMapping();

            // Despite its name this reads the updated configuration, not the current one. When
            // that object exists, both variables point to the same instance. Each fallback passed
            // below is therefore the value left there after SetupInitialDefaults and after any
            // assignment made earlier in this method.
            var currentWindowsAdvancedSettings = updatedSettingsConfiguration.WindowsAdvancedSettings;
            // A new object is created only when the updated configuration has none; it is stored
            // back into the configuration at the end of Apply.
            var updatedWindowsAdvancedSettings = updatedSettingsConfiguration.WindowsAdvancedSettings ?? new WindowsAdvancedSettings();
            var windowsAdvancedSettingsDefaultsService = new WindowsAdvancedSettingsDefaultsService();
            // Runs on the target before any value is copied, so every assignment below overwrites
            // what it set for that field.
            windowsAdvancedSettingsDefaultsService.SetupInitialDefaults(updatedWindowsAdvancedSettings);

            // Ensure we have a default values
            #region Defaults

            // Migrate all the values that have a default value
            updatedWindowsAdvancedSettings.IncreaseFirstPacketSize = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.IncreaseFirstPacketSize, currentWindowsAdvancedSettings.IncreaseFirstPacketSize);
            // The nested containers ExcludeIpRangesFromFiltering, WifiExclusionsDns,
            // BlockingModeForDnsRules, TcpKeepaliveForOutgoingSockets and FilterSecureDns are
            // dereferenced without null checks, so they have to exist on the target by this point.
            updatedWindowsAdvancedSettings.ExcludeIpRangesFromFiltering.ExcludeIpRanges = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.ExcludeIpRanges, currentWindowsAdvancedSettings.ExcludeIpRangesFromFiltering.ExcludeIpRanges);
            // An empty collection is passed as the fallback for when the key is absent.
            var excludedIpRanges = currentAdvancedSettings.GetStringsList(AdvancedSettingKeys.ExcludedIpRangesList, []);
            // The legacy entries are appended after whatever the list already holds; entries
            // already present are not removed.
            updatedWindowsAdvancedSettings.ExcludeIpRangesFromFiltering.ExcludedIpRangesList.Value.AddRange(excludedIpRanges);
            // Uses the bool overload, so Enabled comes from the entry's IsEnabled rather than its
            // value; the list and its on/off state come from the same key.
            updatedWindowsAdvancedSettings.ExcludeIpRangesFromFiltering.ExcludedIpRangesList.Enabled = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.ExcludedIpRangesList, currentWindowsAdvancedSettings.ExcludeIpRangesFromFiltering.ExcludedIpRangesList.Enabled);
            var exclusionsDns = currentAdvancedSettings.GetStringsList(AdvancedSettingKeys.WifiExclusionsDns, []);
            updatedWindowsAdvancedSettings.WifiExclusionsDns.Value.AddRange(exclusionsDns);
            updatedWindowsAdvancedSettings.WifiExclusionsDns.Enabled = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.WifiExclusionsDns, currentWindowsAdvancedSettings.WifiExclusionsDns.Enabled);
            // Reads the drop box's SelectedIndex as a HostsRuleBlockingMode and maps it to
            // DnsBlockingMode through the pairs registered earlier in Apply. For example, an index
            // equal to HostsRuleBlockingMode.CustomIp yields DnsBlockingMode.CustomIp. A missing
            // entry, an entry that is not a drop box, or a failed conversion keeps the target's
            // current value.
            updatedWindowsAdvancedSettings.BlockingModeForDnsRules.AdblockBlockingMode.Value = GetEnumAdvancedSetting<HostsRuleBlockingMode, DnsBlockingMode>(currentAdvancedSettings, AdvancedSettingKeys.AdblockBlockingMode, currentWindowsAdvancedSettings.BlockingModeForDnsRules.AdblockBlockingMode.Value);
            updatedWindowsAdvancedSettings.BlockingModeForDnsRules.AdblockBlockingMode.Enabled = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.AdblockBlockingMode, currentWindowsAdvancedSettings.BlockingModeForDnsRules.AdblockBlockingMode.Enabled);
            // The keepalive flag and its two intervals use three separate keys, so each of them
            // takes its own Enabled state from its own entry.
            updatedWindowsAdvancedSettings.TcpKeepaliveForOutgoingSockets.EnableTcpKeepalive = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.TcpKeepalive, currentWindowsAdvancedSettings.TcpKeepaliveForOutgoingSockets.EnableTcpKeepalive);
            // The entry's value is parsed as text and the whole setting object is replaced, so its
            // Enabled flag follows the legacy entry's IsEnabled.
            updatedWindowsAdvancedSettings.TcpKeepaliveForOutgoingSockets.TcpKeepaliveIdleInterval = GetUintAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.TcpKeepaliveIdleInterval, currentWindowsAdvancedSettings.TcpKeepaliveForOutgoingSockets.TcpKeepaliveIdleInterval);
            updatedWindowsAdvancedSettings.TcpKeepaliveForOutgoingSockets.TcpKeepaliveTimeoutSeconds = GetUintAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.TcpKeepaliveTimeout, currentWindowsAdvancedSettings.TcpKeepaliveForOutgoingSockets.TcpKeepaliveTimeoutSeconds);
            // Legacy key names do not always match the target field names, as with AllowQuic here
            // and FilterFlash, EnforceCtCompliance, OcspCheck and AllowEch below; changes must
            // follow the key, not the field name.
            updatedWindowsAdvancedSettings.EnableHttp3Filtering = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.AllowQuic, currentWindowsAdvancedSettings.EnableHttp3Filtering);
            updatedWindowsAdvancedSettings.BlockBrowserFlash = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.FilterFlash, currentWindowsAdvancedSettings.BlockBrowserFlash);
            updatedWindowsAdvancedSettings.FragmentationDelay = GetUintAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.FragmentationDelay, currentWindowsAdvancedSettings.FragmentationDelay);
            updatedWindowsAdvancedSettings.EnforceCertificateTransparency = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.EnforceCtCompliance, currentWindowsAdvancedSettings.EnforceCertificateTransparency);
            updatedWindowsAdvancedSettings.EnableOcspCheck = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.OcspCheck, currentWindowsAdvancedSettings.EnableOcspCheck);
            updatedWindowsAdvancedSettings.EnableEch = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.AllowEch, currentWindowsAdvancedSettings.EnableEch);
            updatedWindowsAdvancedSettings.EnableServfailOnUpstreamsFailure = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.EnableServfailOnUpstreamsFailure, currentWindowsAdvancedSettings.EnableServfailOnUpstreamsFailure);
            
            // Secure Dns Filtering method
            updatedWindowsAdvancedSettings.FilterSecureDns.SecureDnsFilteringMethod.Value = GetSecureDnsFilteringMethodValue(currentAdvancedSettings, AdvancedSettingKeys.SecureDnsFilteringMethod, currentWindowsAdvancedSettings.FilterSecureDns.SecureDnsFilteringMethod.Value);
            // The same key supplies both the method, taken from the drop box index, and the
            // Enabled flag, taken from the entry's IsEnabled.
            updatedWindowsAdvancedSettings.FilterSecureDns.SecureDnsFilteringMethod.Enabled = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.SecureDnsFilteringMethod, currentWindowsAdvancedSettings.FilterSecureDns.SecureDnsFilteringMethod.Enabled);
            
            updatedWindowsAdvancedSettings.EnableDnsTransparent = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.TransparentDns, currentWindowsAdvancedSettings.EnableDnsTransparent);
            updatedWindowsAdvancedSettings.EnableHttp3ForDns = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.DnsAllowHTTP3, currentWindowsAdvancedSettings.EnableHttp3ForDns);
            updatedWindowsAdvancedSettings.EnableParallelUpstreamQueries = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.EnableParallelUpstreamQuery, currentWindowsAdvancedSettings.EnableParallelUpstreamQueries);
            updatedWindowsAdvancedSettings.CompressHttpBody = GetBooleanAdvancedSetting(currentAdvancedSettings, AdvancedSettingKeys.CompressHttpBody, currentWindowsAdvancedSettings.CompressHttpBody);
            #endregion Defaults
            
            // Needed when a new object was created above; otherwise it reassigns the same
            // instance.
            updatedSettingsConfiguration.WindowsAdvancedSettings = updatedWindowsAdvancedSettings;
            Logger.Info($@"Windows advanced settings has been migrated:
{updatedWindowsAdvancedSettings}");
        }

        /// <summary>
        /// Pairs each legacy HostsRuleBlockingMode with a DnsBlockingMode in
        /// BidirectionalMappingHelper, and GetEnumAdvancedSetting converts through these pairs. The
        /// pairing is not by name: Unspecified pairs with Nxdomain, and DnsTunnelingBlock with
        /// MachineName.
        /// </summary>
        private static void RegisterDnsBlockingModeMapping()
        {
            BidirectionalMappingHelper.Register(HostsRuleBlockingMode.DnsTunnelingBlock, DnsBlockingMode.MachineName);
            BidirectionalMappingHelper.Register(HostsRuleBlockingMode.Default, DnsBlockingMode.DefaultIp);
            BidirectionalMappingHelper.Register(HostsRuleBlockingMode.Unspecified, DnsBlockingMode.Nxdomain);
            BidirectionalMappingHelper.Register(HostsRuleBlockingMode.CustomIp, DnsBlockingMode.CustomIp);
        }

        /// <summary>
        /// Returns the entry's IsEnabled flag, not its Value, and is used for plain bool fields,
        /// mostly Enabled flags. An absent key with fallback true gives true, while an entry whose
        /// IsEnabled is false gives false.
        /// </summary>
        private bool GetBooleanAdvancedSetting(AdvancedSettings settings, string settingKey, bool defaultValue)
        {
            // Find returns the first matching entry or null, so with duplicate keys only the first
            // one counts.
            var advancedSetting = settings.AdvancedSettingsEntries.Find(setting => setting.Key == settingKey);
            return advancedSetting?.IsEnabled ?? defaultValue;
        }

        /// <summary>
        /// Picked by overload when the fallback is a BooleanAdvancedSetting. A missing entry
        /// returns the fallback object itself. Otherwise a new object is built: its Value comes
        /// from the entry only when the entry holds a boxed bool, and its Enabled always follows
        /// IsEnabled. An entry holding the string "true", for example, keeps the fallback's Value.
        /// </summary>
        private static BooleanAdvancedSetting GetBooleanAdvancedSetting(AdvancedSettings settings, string settingKey, BooleanAdvancedSetting defaultValue)
        {
            var advancedSetting = settings.AdvancedSettingsEntries.Find(setting => setting.Key == settingKey);
            if (advancedSetting == null)
            {
                return defaultValue;
            }

            return new BooleanAdvancedSetting
            {
                Value = advancedSetting.Value is bool boolValue ? boolValue : defaultValue.Value,
                Enabled = advancedSetting.IsEnabled
            };
        }

        /// <summary>
        /// Follows the same pattern for uint settings. The entry's value is turned into text and
        /// parsed, so "300" gives 300, while "-1", "4294967296" or a non-number keeps the
        /// fallback's Value; Enabled always follows the entry's IsEnabled.
        /// </summary>
        private static Uint32AdvancedSetting GetUintAdvancedSetting(AdvancedSettings settings, string settingKey, Uint32AdvancedSetting defaultValue)
        {
            var advancedSetting = settings.AdvancedSettingsEntries.Find(setting => setting.Key == settingKey);
            if (advancedSetting == null)
            {
                return defaultValue;
            }

            if (!uint.TryParse(advancedSetting.Value.ToString(), out var value))
                value = defaultValue.Value;

            return new Uint32AdvancedSetting
            {
                Value = value,
                Enabled = advancedSetting.IsEnabled
            };
        }

        /// <summary>
        /// Looks the key up through Get and accepts only a drop box entry; any other entry type, or
        /// a missing key, returns the fallback.
        /// </summary>
        private static SecureDnsFilteringMethod GetSecureDnsFilteringMethodValue(AdvancedSettings settings, string settingKey, SecureDnsFilteringMethod defaultValue)
        {
            var advancedSetting = settings.Get(settingKey) as AdvancedSettingDropBox;
            if (advancedSetting == null)
            {
                return defaultValue;
            }

            try
            {
                // Convert int to Sollenix.Global.Model.Protobuf.SecureDnsFilteringMethod enum
                // BE has a different enum order: 0 -> "Do not filter", 1 -> "All requests", 2 -> "HTTP^HTTP3*"
                var result = (SecureDnsFilteringMethod)(advancedSetting.SelectedIndex + 1);
                // The only value checked here; an index that shifts onto Unknown returns the
                // fallback with a warning.
                if (result == SecureDnsFilteringMethod.Unknown)
                {
                    Logger.Warn("Invalid secure dns filtering method value: {0}. Use default value = {1}", advancedSetting.SelectedIndex, defaultValue);
                    return defaultValue;
                }

                return result;
            }
            catch (Exception e)
            {
                Logger.Error("Unable to convert {0} to enum of type Sollenix.Global.Model.Protobuf.SecureDnsFilteringMethod: {1}", advancedSetting.SelectedIndex, e);
                return defaultValue;
            }
        }

        /// <summary>
        /// Converts in two steps: the drop box index is unboxed as the legacy enum TBe, then mapped
        /// to TMy with BidirectionalMappingHelper.Convert. Both steps sit in the try block, so an
        /// exception from either one ends in the fallback, with an error logged.
        /// </summary>
        private static TMy GetEnumAdvancedSetting<TBe, TMy>(AdvancedSettings settings, string settingKey, TMy defaultValue) where TBe : struct, Enum where TMy : struct, Enum
        {
            var advancedSetting = settings.Get(settingKey) as AdvancedSettingDropBox;
            if (advancedSetting == null)
            {
                return defaultValue;
            }

            try
            {
                // Convert int to Sollenix.Global.Model.Protobuf.DnsBlockingMode enum
                return BidirectionalMappingHelper.Convert<TBe, TMy>((TBe)(object)advancedSetting.SelectedIndex);
            }
            catch (Exception e)
            {
                Logger.Error("Unable to convert {0} to enum of type {1}: {2}", typeof(TMy).Name, typeof(TBe).Name, advancedSetting.SelectedIndex, e);
                return defaultValue;
            }
        }
    }
}
