using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;

namespace Sollenix.Service.Upgrade.Migration.V8Migrations
{
    /// <summary>
    /// Anti-DPI switcher had been used in 7.* to configure Anti-DPI
    /// feature. In 8.*, all this settings are stored as protobuf message,
    /// so we have to convert this legacy stuff to the new types
    /// </summary>
    [TempWorkaround("This settings had been stored in advanced settings, before they appeared in tracking protection settings in 8.0")]
    [MigrationConfig(23.4f, nameof(MigrationAntiDpiConfigurationToStealthModeSettings), "8.0.0")]
    public class MigrationAntiDpiConfigurationToStealthModeSettings : IMigration<SettingsConfiguration>
    {
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            Logger.Info("[MigrationAntiDpiConfigurationToStealthModeSettings][Apply]: the migration has been started");

            // get old configurations from advanced settings
            var clientHelloSplitFragmentSize = currentSettingsConfiguration.AdvancedSettings?.GetUint(Commons.Constants.ADVANCED_SETTINGS_CLIENT_HELLO_SPLIT_FRAGMENT_SIZE);
            // Each value is null when the legacy advanced settings are missing, and then the
            // matching field keeps its existing value.
            var httpSplitFragmentSize = currentSettingsConfiguration.AdvancedSettings?.GetUint(Commons.Constants.ADVANCED_SETTINGS_HTTP_SPLIT_FRAGMENT_SIZE);
            var isHttpSpaceJuggling = currentSettingsConfiguration.AdvancedSettings?.GetNullableBool(Commons.Constants.ADVANCED_SETTINGS_HTTP_SPACE_JUGGING, false);

            // defines, should we enable anti-dpi configuration or not
            var antiDpiEnabled = currentSettingsConfiguration.ProtectionSettings?.StealthModeSettings?.AntiDpiEnabled ?? false;

            // try to get an updated settings object
            if (updatedSettingsConfiguration.ProtectionSettings.StealthModeSettings.AntiDpiConfiguration == null)
            {
                updatedSettingsConfiguration.ProtectionSettings.StealthModeSettings.AntiDpiConfiguration = new AntiDpiConfiguration();
            }

            var antiDpiSettings = updatedSettingsConfiguration.ProtectionSettings.StealthModeSettings.AntiDpiConfiguration;

            // fill some values
            if (clientHelloSplitFragmentSize.HasValue)
            {
                antiDpiSettings.ClientHelloSplitFragmentSize = clientHelloSplitFragmentSize.Value;
            }

            if (httpSplitFragmentSize.HasValue)
            {
                antiDpiSettings.HttpSplitFragmentSize = httpSplitFragmentSize.Value;
            }

            if (isHttpSpaceJuggling.HasValue)
            {
                antiDpiSettings.HttpSpaceJuggling = isHttpSpaceJuggling.Value;
            }

            // The enabled flag is always overwritten, unlike the fragment sizes and juggling flag,
            // which are set only when found.
            antiDpiSettings.Enabled = antiDpiEnabled;

            var currentStealthModeSettings = currentSettingsConfiguration.ProtectionSettings?.StealthModeSettings;

            if (currentStealthModeSettings != null)
            {
                // updates StealthModeSettings message current settings
                currentStealthModeSettings.AntiDpiConfiguration = antiDpiSettings;
            }
        }
    }
}
