using System.Collections.Generic;
using Sollenix.Global.Model.Protobuf;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// <see cref="WindowsAdvancedSettingsDefaultsService"/>
    /// </summary>
    public interface IWindowsAdvancedSettingsDefaultsService
    {
        /// <summary>
        /// Creates default record and setups initial defaults
        /// </summary>
        void SetupInitialDefaults(WindowsAdvancedSettings windowsAdvancedSettings);

        /// <summary>
        /// Sets fallback domains with properly configuring tcp caching and remote fallback settings
        /// <see cref="WindowsAdvancedSettingsDefaultsService.SetRemoteFallbackDnsList"/>
        /// </summary>
        /// <param name="defaultFallbackDomains">Domains to set as fallback</param>
        void SetDefaultFallbackDomains(List<string> defaultFallbackDomains);
    }
}
