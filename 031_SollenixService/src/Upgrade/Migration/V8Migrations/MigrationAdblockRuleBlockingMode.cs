/*
 * Settings migration that replaces the Regular ad-block rule blocking mode with the combined
 * web-and-host mode. Apply reads the dropdown entry for that key from the current configuration's
 * advanced settings. It returns early when either configuration lacks advanced settings, the entry
 * is absent, its value is not a dropdown, or the mode is anything but Regular. Otherwise it writes
 * a new dropdown value into the updated configuration.
 */
using System.Linq;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.Settings;
using Sollenix.Global.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Common;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;

namespace Sollenix.Service.Upgrade.Migration.V8Migrations
{
    /// <summary>
    /// Regular blocking mode is deprecated, we use now default mode
    /// </summary>
    [TempWorkaround("We are adding a new default value for Adblock style")]
    [MigrationConfig(23.9f, nameof(MigrationAdblockRuleBlockingMode), "7.18.4796.0")]
    public class MigrationAdblockRuleBlockingMode : IMigration<SettingsConfiguration>
    {
        private const string Version = "7.18.4796.0";
        
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            if (updatedSettingsConfiguration?.AdvancedSettings == null || currentSettingsConfiguration?.AdvancedSettings == null)
            {
                Logger.Verbose("[MigrationAdblockRuleBlockingMode][Apply]: Advanced settings is null");
                return;
            }

            var blockingSetting = currentSettingsConfiguration.AdvancedSettings.AdvancedSettingsEntries.FirstOrDefault(x => x.Key == Commons.Constants.Settings.AdvancedSettings.AdblockRulesBlockingMode);
            if (blockingSetting == null)
            {
                Logger.Verbose("[MigrationAdblockRuleBlockingMode][Apply]: {0} is null", Commons.Constants.Settings.AdvancedSettings.AdblockRulesBlockingMode);
                return;
            }

            if (!(blockingSetting.Value is AdvancedSettingDropBox dropbox))
            {
                Logger.Verbose("[MigrationAdblockRuleBlockingMode][Apply]: AdvancedSettingsEntry.Value is not AdvancedSettingDropBox");
                return;
            }

            // The dropdown's SelectedIndex is cast directly to the enum, so it is compared as the
            // enum's numeric value.
            var value = (AdblockRuleBlockingMode)dropbox.SelectedIndex;
            if (value != AdblockRuleBlockingMode.Regular)
            {
                Logger.Verbose("[MigrationAdblockRuleBlockingMode][Apply]: value is: {0}. We are applying migration for regular blocking mode", value);
                return;
            }

            // BlockAsWeb and BlockAsHost are combined with a bitwise OR, and the resulting integer
            // becomes the new selected index, stored with the enum type. The entry object taken
            // from the current configuration is changed here and then handed to Set on the updated
            // advanced settings.
            blockingSetting.Value = new AdvancedSettingDropBox(((AdblockRuleBlockingMode.BlockAsWeb | AdblockRuleBlockingMode.BlockAsHost)).ToInt(), typeof(AdblockRuleBlockingMode));
            updatedSettingsConfiguration.AdvancedSettings.Set(blockingSetting);
        }
    }
}
