using Sollenix.Global.Settings;

namespace Sollenix.Service.Settings.SettingConfigurationHelpers
{
    /// <summary>
    /// <see cref="SettingsConfigurationSaveHelper"/>
    /// </summary>
    public interface ISettingsConfigurationSaveHelper
    {
        /// <summary>
        /// <see cref="SettingsConfigurationSaveHelper.SaveSettingsConfiguration"/>
        /// </summary>
        void SaveSettingsConfiguration(SettingsConfiguration settingsConfiguration, bool isUpgrade);

        /// <summary>
        /// <see cref="SettingsConfigurationSaveHelper.SaveUserscripts"/>
        /// </summary>
        void SaveUserscripts(SettingsConfiguration settingsConfiguration);
    }
}
