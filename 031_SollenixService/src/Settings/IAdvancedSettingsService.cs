using System;
using System.Collections.Generic;
using Sollenix.Commons.Model.Settings;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// <see cref="AdvancedSettingsService"/>
    /// </summary>
    [Obsolete("Sollenix.Global.Model.Settings.AdvancedSettings is obsolete. " +
              "Windows advanced settings should be used")]
    public interface IAdvancedSettingsService : IDisposable
    {
        /// <summary>
        /// <see cref="AdvancedSettingsService.AdvancedSettings"/>
        /// </summary>
        AdvancedSettings GetAdvancedSettings();

        /// <summary>
        /// <see cref="AdvancedSettingsService.AdvancedSettings"/>
        /// </summary>
        void SaveAdvancedSettings(List<AdvancedSettingsEntry> newAdvancedSettingsEntries);

        /// <summary>
        /// <see cref="AdvancedSettingsService.ResetAdvancedSettings"/>
        /// </summary>
        void ResetAdvancedSettingsToDefaults();

        /// <summary>
        /// <see cref="AdvancedSettingsService.SetDefaultFallbackDomains"/>
        /// </summary>
        void SetDefaultFallbackDomains(List<string> defaultFallbackDomains);

        /// <summary>
        /// <see cref="AdvancedSettingsService.CheckIfAdvancedSettingsCanBreakApplicationsCompatibility"/>
        /// </summary>
        bool CheckIfAdvancedSettingsCanBreakApplicationsCompatibility(
            List<AdvancedSettingsEntry> advancedSettings);
    }
}
