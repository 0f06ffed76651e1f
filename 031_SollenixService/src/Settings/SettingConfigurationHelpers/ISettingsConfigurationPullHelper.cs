using Sollenix.Global.Settings;

namespace Sollenix.Service.Settings.SettingConfigurationHelpers
{
    /// <summary>
    /// <see cref="SettingsConfigurationPullHelper"/>
    /// </summary>
    public interface ISettingsConfigurationPullHelper
    {
        /// <summary>
        /// <see cref="SettingsConfigurationPullHelper.Pull"/>
        /// </summary>
        void Pull(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration,
            bool isImportFromDefaultSettings, bool isEmptyDatabase);

        /// <summary>
        /// <see cref="SettingsConfigurationPullHelper.PullAdvancedSettings"/>
        /// </summary>
        void PullAdvancedSettings(SettingsConfiguration updatedSettingsConfiguration, SettingsConfiguration currentSettingsConfiguration, bool isUpgrade);
    }
}
