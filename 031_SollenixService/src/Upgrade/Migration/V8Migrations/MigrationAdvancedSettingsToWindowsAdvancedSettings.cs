/*
 * Builds a new WindowsAdvancedSettings message for the updated configuration from the key-based
 * advanced settings entries of the current configuration. Apply first registers the enum pairs and
 * then fills each field through the GetSetting overloads and GetDropdownSetting. Each of these
 * looks up an entry by key and falls back to the matching field of the updated configuration's
 * existing WindowsAdvancedSettings when the entry is missing or unusable. Lists are filled by
 * appending the legacy strings. The finished message replaces the old one in a single assignment
 * at the end.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.Settings;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;

namespace Sollenix.Service.Upgrade.Migration.V8Migrations
{
    /// <summary>
    /// WindowsAdvancedSettings had been used to store advanced settings in 7.*.
    /// So, to prevent the advanced settings reseting after update, we need
    /// to migrate them myself
    ///
    /// WindowsAdvancedSettings - is protobuf message, so, unfortunately, we have to
    /// migrate the whole message by creating new one from the scratch
    /// </summary>
    [TempWorkaround("Sollenix.Global.Model.Settings.Advanced settings is migrating Sollenix.Global.Model.Settings.WindowsAdvancedSettings in 8.* versions")]
    [MigrationConfig(23f, nameof(MigrationAdvancedSettingsToWindowsAdvancedSettings), "8.0.0")]
    public class MigrationAdvancedSettingsToWindowsAdvancedSettings : IMigration<SettingsConfiguration>
    {
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            var advancedSettings = currentSettingsConfiguration.AdvancedSettings;

            // Without legacy advanced settings nothing is touched, so the updated configuration
            // keeps the WindowsAdvancedSettings it already had.
            if (advancedSettings == null)
            {
                Logger.Verbose("[MigrationAdvancedSettingsToWindowsAdvancedSettings][Apply]: {0} is null", nameof(advancedSettings));
                return;
            }

            Logger.Info($"[MigrationAdvancedSettingsToWindowsAdvancedSettings][Apply]: started migration {nameof(MigrationAdvancedSettingsToWindowsAdvancedSettings)}");

            // This must run before any GetDropdownSetting call, because those conversions rely on
            // the pairs registered here. It runs on every Apply.
            RegisterBidirectionalMapping();

            // in this variable we store existing advanced settings with respect to their types
            var oldWindowsAdvancedSettings = updatedSettingsConfiguration.WindowsAdvancedSettings;

            // in this variable we create a new settings object that merges new and old settings
            var newWindowsAdvancedSettings = new WindowsAdvancedSettings();

            // for string settings 
            newWindowsAdvancedSettings.FilteringExcludePath = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.FilteringExcludePath, oldWindowsAdvancedSettings.FilteringExcludePath);

            // some additional migration for excluded applications. Excluded Apps are migrated only id
            // exclude path is not empty, in this case this migration has to regard as successful,
            // because of we have a new mechanism of excluded apps
            var excludePath = newWindowsAdvancedSettings.FilteringExcludePath.Value;

            // just enables settings if there are applications in the path list
            // if the path list is empty, then default value applies
            var excludePathEnabled = !string.IsNullOrEmpty(excludePath);
            // For example, a legacy exclude path of 'C:\app.exe' sets ExcludeAppsFromFiltering to
            // on and enabled, while an empty or null path sets both to false. When the legacy key
            // is absent, the path and so this flag come from the old message.
            newWindowsAdvancedSettings.ExcludeAppsFromFiltering.Value = excludePathEnabled;
            newWindowsAdvancedSettings.ExcludeAppsFromFiltering.Enabled = excludePathEnabled;

            // Every string, bool and uint field follows one rule: a legacy entry with the key
            // supplies both the value and the enabled state, and otherwise the old message's field
            // object is reused.
            newWindowsAdvancedSettings.DnsCustomIpv4Address = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.DnsCustomIpv4Address, oldWindowsAdvancedSettings.DnsCustomIpv4Address);
            newWindowsAdvancedSettings.DnsCustomIpv6Address = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.DnsCustomIpv6Address, oldWindowsAdvancedSettings.DnsCustomIpv6Address);

            // for bool settings
            newWindowsAdvancedSettings.EnablePopupNotifications = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.EnablePopupNotifications, oldWindowsAdvancedSettings.EnablePopupNotifications);
            newWindowsAdvancedSettings.AbpFiltersDetectionEnabled = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.AbpFiltersDetectionEnabled, oldWindowsAdvancedSettings.AbpFiltersDetectionEnabled);
            newWindowsAdvancedSettings.ShowOnStart = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.ShowOnStart, oldWindowsAdvancedSettings.ShowOnStart);
            newWindowsAdvancedSettings.UseRedirectDriver = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.UseRedirectDriver, oldWindowsAdvancedSettings.UseRedirectDriver);
            newWindowsAdvancedSettings.FilterLocalhost = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.FilterLocalhost, oldWindowsAdvancedSettings.FilterLocalhost);
            newWindowsAdvancedSettings.EnableHarWriting = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.EnableHarWriting, oldWindowsAdvancedSettings.EnableHarWriting);
            newWindowsAdvancedSettings.ShowQuic = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.ShowQuic, oldWindowsAdvancedSettings.ShowQuic);
            newWindowsAdvancedSettings.BlockJava = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.BlockJava, oldWindowsAdvancedSettings.BlockJava);
            newWindowsAdvancedSettings.FilterSecureDns = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.FilterSecureDns, oldWindowsAdvancedSettings.FilterSecureDns);
            newWindowsAdvancedSettings.BlockEch = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.BlockEch, oldWindowsAdvancedSettings.BlockEch);
            newWindowsAdvancedSettings.EnableFiltersUpdateNotifications = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.EnableFiltersUpdateNotifications, oldWindowsAdvancedSettings.EnableFiltersUpdateNotifications);

            // for uint settings
            newWindowsAdvancedSettings.DnsCustomTimeout = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.DnsCustomTimeout, oldWindowsAdvancedSettings.DnsCustomTimeout);

            // for dropdown settings
            newWindowsAdvancedSettings.DnsBlockingMode.Value = GetDropdownSetting<HostsRuleBlockingMode, DnsBlockingMode>(advancedSettings, Commons.Constants.Settings.AdvancedSettings.DnsBlockingMode, oldWindowsAdvancedSettings.DnsBlockingMode.Value);
            // The dropdown's value and enabled state come from two separate lookups of the same
            // key. This bool overload returns only the legacy entry's IsEnabled, or the old flag
            // when the key is absent.
            newWindowsAdvancedSettings.DnsBlockingMode.Enabled = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.DnsBlockingMode, oldWindowsAdvancedSettings.DnsBlockingMode.Enabled);

            // Two enums share the name DnsFallbackMode, so both are fully qualified: the legacy
            // one as TOldEnum and the protobuf one as TNewEnum.
            newWindowsAdvancedSettings.DnsFallbackMode.Value = GetDropdownSetting<Commons.Model.Enums.DnsFallbackMode, Global.Model.Protobuf.DnsFallbackMode>(advancedSettings, Commons.Constants.Settings.AdvancedSettings.DnsFallbackMode, oldWindowsAdvancedSettings.DnsFallbackMode.Value);
            newWindowsAdvancedSettings.DnsFallbackMode.Enabled = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.DnsFallbackMode, oldWindowsAdvancedSettings.DnsFallbackMode.Enabled);

            // for lists
            newWindowsAdvancedSettings.FilterOnServiceStart = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.FilterOnServiceStart, oldWindowsAdvancedSettings.FilterOnServiceStart);

            // the filter list is migrated and setting always active, so we set its state to default param
            newWindowsAdvancedSettings.FilterOnServiceStart.Enabled = true;

            // An empty list is passed as the fallback for each key. The lists receive only these
            // legacy strings, appended with AddRange, and the old message's list contents are not
            // read, only its enabled flags.
            var dnsCustomFallbacks = advancedSettings.GetStringsList(Commons.Constants.Settings.AdvancedSettings.DnsCustomFallbacks, new List<string>());
            var dnsCustomBootstraps = advancedSettings.GetStringsList(Commons.Constants.Settings.AdvancedSettings.DnsCustomBootstraps, new List<string>());
            var dnsExclusions = advancedSettings.GetStringsList(Commons.Constants.Settings.AdvancedSettings.DnsExclusions, new List<string>());

            newWindowsAdvancedSettings.DnsCustomFallbacks.Value.AddRange(dnsCustomFallbacks);
            newWindowsAdvancedSettings.DnsCustomFallbacks.Enabled = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.DnsCustomFallbacks, oldWindowsAdvancedSettings.DnsCustomFallbacks.Enabled);

            newWindowsAdvancedSettings.DnsCustomBootstraps.Value.AddRange(dnsCustomBootstraps);
            newWindowsAdvancedSettings.DnsCustomBootstraps.Enabled = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.DnsCustomBootstraps, oldWindowsAdvancedSettings.DnsCustomBootstraps.Enabled);

            newWindowsAdvancedSettings.DnsExclusions.Value.AddRange(dnsExclusions);
            newWindowsAdvancedSettings.DnsExclusions.Enabled = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.DnsExclusions, oldWindowsAdvancedSettings.DnsExclusions.Enabled);
            // The legacy key and the new field have different names here: ShowSollenixVpnSettings
            // feeds ShowSollenixVpnInSettings.
            newWindowsAdvancedSettings.ShowSollenixVpnInSettings = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.ShowSollenixVpnSettings, oldWindowsAdvancedSettings.ShowSollenixVpnInSettings);
            
            newWindowsAdvancedSettings.DnsEnableOnUpstreamsFailure = GetSetting(advancedSettings, Commons.Constants.Settings.AdvancedSettings.DnsEnableOnUpstreamsFailure, oldWindowsAdvancedSettings.DnsEnableOnUpstreamsFailure);
            
            // Only fields assigned above carry over. Any other content of the old message is
            // dropped by this assignment, because the new message was created from scratch.
            updatedSettingsConfiguration.WindowsAdvancedSettings = newWindowsAdvancedSettings;

            // The whole message is interpolated, so every migrated field appears in the log line.
            Logger.Info($"[MigrationAdvancedSettingsToWindowsAdvancedSettings][Apply]: applied successfully with WindowsAdvancedSettings object: {newWindowsAdvancedSettings}");
        }
        
        /// <summary>
        /// Each Register call pairs one legacy enum member with one protobuf member, and these
        /// pairs are what GetDropdownSetting converts through. If Convert throws for a value,
        /// GetDropdownSetting logs the error and returns the old value.
        /// </summary>
        private static void RegisterBidirectionalMapping()
        {
            // Initialize bidirectional mapping with used enumerations
            BidirectionalMappingHelper.Register(HostsRuleBlockingMode.BlockAsWeb, Global.Model.Protobuf.DnsBlockingMode.Nxdomain);
            BidirectionalMappingHelper.Register(HostsRuleBlockingMode.BlockAsIp, Global.Model.Protobuf.DnsBlockingMode.Refused);
            BidirectionalMappingHelper.Register(HostsRuleBlockingMode.BlockAsIpAndHost, Global.Model.Protobuf.DnsBlockingMode.NullIp);
            BidirectionalMappingHelper.Register(HostsRuleBlockingMode.Default, Global.Model.Protobuf.DnsBlockingMode.DefaultAsIp);

            BidirectionalMappingHelper.Register(Commons.Model.Enums.DnsFallbackMode.FourUpstreamsAtOnce, Global.Model.Protobuf.DnsFallbackMode.AllAtOnce);
            BidirectionalMappingHelper.Register(Commons.Model.Enums.DnsFallbackMode.TwoFastestServers, Global.Model.Protobuf.DnsFallbackMode.TwoFastest);
            BidirectionalMappingHelper.Register(Commons.Model.Enums.DnsFallbackMode.SingleRandomServer, Global.Model.Protobuf.DnsFallbackMode.NoFallback);
        }
        
        private bool GetSetting(Global.Model.Settings.AdvancedSettings settings, string key, bool oldValue)
        {
            // List.Find returns the first entry whose key matches exactly, case included, or null
            // when none does.
            var entry = settings.AdvancedSettingsEntries.Find(x => x.Key == key);

            // most of not migrated advanced settings always has active state,
            // so newly created advanced setting should have enabled contract state
            return entry?.IsEnabled ?? oldValue;
        }

        private static Global.Model.Protobuf.StringAdvancedSetting GetSetting(Global.Model.Settings.AdvancedSettings settings, string key, Global.Model.Protobuf.StringAdvancedSetting oldValue)
        {
            var entry = settings.AdvancedSettingsEntries.Find(x => x.Key == key);

            // A missing key returns the old message's field object itself, so the new message
            // holds the same instance.
            if (entry == null)
            {
                return oldValue;
            }

            // Because of the 'as string' cast, a legacy value that is not a string keeps the old
            // text, while Enabled always comes from the legacy entry.
            var newSetting = new Global.Model.Protobuf.StringAdvancedSetting
            {
                Value = entry.Value as string ?? oldValue.Value,
                Enabled = entry.IsEnabled
            };

            return newSetting;
        }

        private static Global.Model.Protobuf.BooleanAdvancedSetting GetSetting(Global.Model.Settings.AdvancedSettings settings, string key, Global.Model.Protobuf.BooleanAdvancedSetting oldValue)
        {
            var entry = settings.AdvancedSettingsEntries.Find(x => x.Key == key);

            if (entry == null)
            {
                return oldValue;
            }

            // The 'as bool?' cast accepts only a boxed bool. Anything else, including the string
            // 'true', keeps the old value.
            var newSetting = new Global.Model.Protobuf.BooleanAdvancedSetting
            {
                Value = (entry.Value as bool?) ?? oldValue.Value,
                Enabled = entry.IsEnabled
            };

            return newSetting;
        }

        private static Global.Model.Protobuf.Uint32AdvancedSetting GetSetting(Global.Model.Settings.AdvancedSettings settings, string key, Global.Model.Protobuf.Uint32AdvancedSetting oldValue)
        {
            var entry = settings.AdvancedSettingsEntries.Find(x => x.Key == key);

            if (entry == null)
            {
                return oldValue;
            }

            // The legacy value is turned into text and parsed, so a stored 5000 or '5000' both
            // give 5000, while '-1' or 'abc' keep the old number.
            if (!uint.TryParse(entry.Value.ToString(), out var value))
            {
                value = oldValue.Value;
            }
            var newSetting = new Global.Model.Protobuf.Uint32AdvancedSetting
            {
                Value = value,
                Enabled = entry.IsEnabled
            };

            return newSetting;
        }

        /// <summary>
        /// Gets the value from an advanced setting that implements IAdvancedSettingDropDown
        /// contract of dropdown settings. Also, we should pass some default values.
        /// </summary>
        /// <typeparam name="TOldEnum">Old dropdown enum settings type</typeparam>
        /// <typeparam name="TNewEnum">New dropdown enum settings type</typeparam>
        /// <param name="settings">All sollenix settings</param>
        /// <param name="key">Key of the required setting</param>
        /// <param name="oldValue">This value appllies if converting to the new settings type is failed</param>
        /// <returns>Converted dropdown modern value</returns>
        private static TNewEnum GetDropdownSetting<TOldEnum, TNewEnum>(Global.Model.Settings.AdvancedSettings settings, string key, TNewEnum oldValue)
        where TOldEnum : struct, Enum
        where TNewEnum : struct, Enum
        {
            // The result of settings.Get is matched against AdvancedSettingDropBox directly, so
            // anything returned that is not a dropdown falls back to the old value.
            var entry = settings.Get(key);

            if (!(entry is AdvancedSettingDropBox settingDropBox))
            {
                return oldValue;
            }

            try
            {
                // The selected index is boxed and then unboxed to TOldEnum, which succeeds only
                // when that enum's underlying type is int; otherwise InvalidCastException is
                // thrown and caught below. The legacy member is then mapped through the pairs
                // registered in RegisterBidirectionalMapping.
                return BidirectionalMappingHelper.Convert<TOldEnum, TNewEnum>((TOldEnum)(object)settingDropBox.SelectedIndex);
            }
            catch (Exception e)
            {
                Logger.Error("[MigrationAdvancedSettingsToWindowsAdvancedSettings.GetSetting<{0}, {1}>]: Can't convert value to {0}. Real value: {2}, error: {3}", typeof(TNewEnum).Name, typeof(TOldEnum).Name, settingDropBox.SelectedIndex, e);
                // Every conversion failure is logged and absorbed here, so a bad dropdown value
                // never stops the rest of the migration.
                return oldValue;
            }
        }
    }
}
