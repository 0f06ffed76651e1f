/*
 * Builds the 8.0 tracking protection settings from the old stealth mode settings and the installed
 * filter subscriptions. The stealth settings are mapped to a preset. BlockTrackers and StripUrl in
 * that preset are then overwritten according to whether subscriptions with filter ids 3 and 17 are
 * installed. The general setting is turned on when stealth mode was on or any subscription with
 * GroupId 2 is installed. Its level is Basic only when the final preset equals the Basic preset,
 * and Custom otherwise.
 */
using System;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Service.AdBlocker;

namespace Sollenix.Service.Upgrade.Migration.V8Migrations
{
    [TempWorkaround("Stealth mode settings from 7.* versions are migrated to tracking protection settings in 8.0")]
    [MigrationConfig(23.5f, nameof(MigrationStealthModeSettingsToTrackingProtectionSettings), "8.0.0")]
    public class MigrationStealthModeSettingsToTrackingProtectionSettings : IMigration<SettingsConfiguration>
    {
        /// <summary>
        /// Converts the old stealth settings into a TrackingProtectionSettingsPreset.
        /// </summary>
        private readonly IMapper<StealthModeSettings, TrackingProtectionSettingsPreset> _stealthModeSettingsMapper;
        /// <summary>
        /// Lists the installed filter subscriptions that decide the preset overrides and the
        /// general enabled flag.
        /// </summary>
        private readonly IFilterSubscriptionStateService _filterSubscriptionStateService;

        public MigrationStealthModeSettingsToTrackingProtectionSettings(IMapper<StealthModeSettings, TrackingProtectionSettingsPreset> stealthModeSettingsMapper,
            IFilterSubscriptionStateService filterSubscriptionStateService)
        {
            _stealthModeSettingsMapper = stealthModeSettingsMapper;
            _filterSubscriptionStateService = filterSubscriptionStateService;
        }

        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // With no stealth settings, neither tracking protection setting is written to the
            // updated settings.
            if (currentSettingsConfiguration.ProtectionSettings?.StealthModeSettings == null)
            {
                Logger.Info($"{nameof(MigrationStealthModeSettingsToTrackingProtectionSettings)} has been skipped because stealth mode settings are null");
                return;
            }

            var stealthModeSettings = currentSettingsConfiguration.ProtectionSettings.StealthModeSettings;

            // This mutates the current settings so that the mapper always receives a non-null
            // AntiDpiConfiguration.
            if (stealthModeSettings.AntiDpiConfiguration == null)
            {
                stealthModeSettings.AntiDpiConfiguration = new AntiDpiConfiguration();
            }

            updatedSettingsConfiguration.TrackingProtectionSettingsPreset = _stealthModeSettingsMapper.Map(stealthModeSettings);

            // The call is made with true and a single default FilterSubscriptionType. ToList lets
            // the three Any checks below reuse one result.
            var installedFilterSubscriptions = _filterSubscriptionStateService.GetInstalledFilterSubscriptions(true, new[] { default(FilterSubscriptionType) }).ToList();

            var isTrackerListEnabled = installedFilterSubscriptions.Any(x => x.FilterId == 3);
            // This overrides whatever the mapper put into BlockTrackers.
            updatedSettingsConfiguration.TrackingProtectionSettingsPreset.BlockTrackers = isTrackerListEnabled;
            Logger.Info($"{nameof(MigrationStealthModeSettingsToTrackingProtectionSettings)}: Tracking Protection migrated isTrackerListEnabled={isTrackerListEnabled}");

            var isSocialWidgetsListEnabled = installedFilterSubscriptions.Any(x => x.FilterId == 17);

            // StripUrl is likewise overwritten; it is true only when a subscription with filter id
            // 17 is installed.
            updatedSettingsConfiguration.TrackingProtectionSettingsPreset.StripUrl = isSocialWidgetsListEnabled;
            Logger.Info($"{nameof(MigrationStealthModeSettingsToTrackingProtectionSettings)}: StripUrl migrated isSocialWidgetsListEnabled={isSocialWidgetsListEnabled}");

            var isStealthModeEnabled = currentSettingsConfiguration.ProtectionSettings.IsStealthModeEnabled;

            var isAnnoyancesFilterEnabled = installedFilterSubscriptions.Any(x => x.GroupId == 2);

            // Either source is enough. For example, stealth mode off with a GroupId 2 subscription
            // installed still gives Enabled true.
            var isGeneralTrackingProtectionEnabled = isStealthModeEnabled || isAnnoyancesFilterEnabled;
            Logger.Info($"{nameof(MigrationStealthModeSettingsToTrackingProtectionSettings)}: TrackingProtection general is enabled: {isGeneralTrackingProtectionEnabled}, isStealthModeEnabled: {isStealthModeEnabled}, isAnnoyancesFilterEnabled:{isAnnoyancesFilterEnabled}");

            // The level is computed after both overrides, so they take part in the comparison. A
            // mapped preset that matches Basic except for BlockTrackers ends up as Custom.
            var trackingProtectionSettingsLevel = GetTrackingSettingsLevelFromPreset(updatedSettingsConfiguration.TrackingProtectionSettingsPreset);
            updatedSettingsConfiguration.GeneralTrackingProtectionSettings = new GeneralTrackingProtectionSettings { Enabled = isGeneralTrackingProtectionEnabled, Level = trackingProtectionSettingsLevel };
            Logger.Info($"{nameof(MigrationStealthModeSettingsToTrackingProtectionSettings)}: Migration of tracking protection is completed successfully with level={trackingProtectionSettingsLevel}, isEnabled={isGeneralTrackingProtectionEnabled}");
        }

        /// <summary>
        /// Compares the preset with the Basic preset using Equals. Any difference gives Custom; no
        /// other level is ever returned.
        /// </summary>
        private TrackingSettingsLevel GetTrackingSettingsLevelFromPreset(TrackingProtectionSettingsPreset settingsPreset)
        {
            if (TrackingProtectionSettingsPreset.GetTrackingProtectionSettingsByLevel(TrackingSettingsLevel.Basic).Equals(settingsPreset))
            {
                Logger.Info($"{nameof(MigrationStealthModeSettingsToTrackingProtectionSettings)}: Detected tracking protection settings level - Basic");
                return TrackingSettingsLevel.Basic;
            }

            Logger.Info($"{nameof(MigrationStealthModeSettingsToTrackingProtectionSettings)}: Detected tracking protection settings level - Custom");
            return TrackingSettingsLevel.Custom;
        }
    }
}
