using Sollenix.Global.Settings;

namespace Sollenix.Service.Settings.SettingConfigurationHelpers
{
    /// <summary>
    /// <see cref="SettingsConfigurationCreateHelper"/>
    /// </summary>
    public interface ISettingsConfigurationCreateHelper
    {
        /// <summary>
        /// <see cref="SettingsConfigurationCreateHelper.Create"/>
        /// </summary>
        SettingsConfiguration Create(string protocolVersion, bool isOnlyUserscriptNeeded);
    }
}
