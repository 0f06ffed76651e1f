using System.Collections.Generic;
using SolleNix.Utils.Annotations;
using Sollenix.Global.Model.Protobuf;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// <see cref="WindowsAdvancedSettingsService"/>
    /// </summary>
    public interface IWindowsAdvancedSettingsService
    {
        /// <summary>
        /// <see cref="WindowsAdvancedSettingsService.WindowsAdvancedSettings"/>
        /// </summary>
        WindowsAdvancedSettings GetWindowsAdvancedSettings();

        /// <summary>
        /// <see cref="WindowsAdvancedSettingsService.WindowsAdvancedSettings"/>
        /// </summary>
        void SaveWindowsAdvancedSettings([NotNull] WindowsAdvancedSettings windowsAdvancedSettings);

        /// <summary>
        /// Calls <see cref="WindowsAdvancedSettingsDefaultsService.SetDefaultFallbackDomains"/>
        /// </summary>
        void SetDefaultFallbackDomains(List<string> defaultFallbackDomains);

        /// <summary>
        /// <see cref="WindowsAdvancedSettingsService.ResetAdvancedSettings"/>
        /// </summary>
        void ResetAdvancedSettingsToDefaults();
    }
}
