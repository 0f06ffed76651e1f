/*
 * Apply copies the stealth-mode BlockWebRtc value from the current settings into
 * PreventWebRtcIpLeak in the updated settings. Only that one field is written. BlockWebRtc itself
 * stays as it is in both configurations.
 */
namespace Sollenix.Service.Upgrade
{
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.SettingsUpgrade.Migration;
    using Global.Settings;

    /// <summary>
    /// Replace BlockWebRtc to PreventWebRtcIpLeak.
    /// </summary>
    [MigrationConfig(32f, "MigrationBlockWebRtcToPreventWebRtcIpLeak", AppVersion830, isForFirstRun: true, isForNewUser: true)]
    public class MigrationBlockWebRtcToPreventWebRtcIpLeak : IMigration<SettingsConfiguration>
    {
        private const string AppVersion830 = "8.0.5416.0";

        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration,
            SettingsConfiguration updatedSettingsConfiguration)
        {
            // The updated settings are checked before the current ones. If either
            // ProtectionSettings/StealthModeSettings chain is null, a verbose message is logged
            // and nothing is changed.
            if (updatedSettingsConfiguration?.ProtectionSettings?.StealthModeSettings == null)
            {
                Logger.Verbose(StringResources.MigrationBlockWebRtcToPreventWebRtcIpLeakErrorUpdatedValue);
                return;
            }

            if (currentSettingsConfiguration?.ProtectionSettings?.StealthModeSettings == null)
            {
                Logger.Verbose(StringResources.MigrationBlockWebRtcToPreventWebRtcIpLeakErrorCurrentValue);
                return;
            }

            updatedSettingsConfiguration.ProtectionSettings.StealthModeSettings.PreventWebRtcIpLeak =
                currentSettingsConfiguration.ProtectionSettings.StealthModeSettings.BlockWebRtc;
        }
    }
}
