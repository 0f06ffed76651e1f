using System;
using System.ComponentModel;
using System.IO;
using Sollenix.Commons.Model.Settings;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Models.Settings;
using SolleNix.Sciter.Types;
using Sollenix.UI.Model;
using EntityUpdateStatus = Sollenix.Global.Model.Protobuf.EntityUpdateStatus;
using GeneralTrackingProtectionSettings = SolleNix.Sciter.Types.GeneralTrackingProtectionSettings;
using NetworkSettings = Sollenix.Global.Model.Settings.NetworkSettings;
using TrackingSettingsLevel = SolleNix.Sciter.Types.TrackingSettingsLevel;
using WindowsAdvancedSettings = SolleNix.Sciter.Types.WindowsAdvancedSettings;
using WizardSettings = SolleNix.Sciter.Types.WizardSettings;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Settings groups for the UI, plus reset, import, export and update actions.
    /// </summary>
    public interface IClientSettingsService : INotifyPropertyChanged, ISciterInitReloadable, IDisposable
    {
        /// <summary>
        /// Gets the Protection settings.
        /// </summary>
        ProtectionSettings ProtectionSettings { get; }

        /// <summary>
        /// Gets the Network settings.
        /// </summary>
        NetworkSettings NetworkSettings { get; }

        /// <summary>
        /// Gets the General settings.
        /// </summary>
        GeneralSettings GeneralSettings { get; }

        /// <summary>
        /// Gets the Userscipt settings.
        /// </summary>
        UserscriptSettings UserscriptSettings { get; }

        /// <summary>
        /// Gets the WindowsAdvanced settings.
        /// </summary>
        WindowsAdvancedSettings WindowsAdvancedSettings { get; }
        
        /// <summary>
        /// Gets or sets TrackingProtection Settings Custom Preset.
        /// </summary>
        CustomTrackingProtectionSettings TrackingProtectionSettingsCustomPreset { get; set; }

        /// <summary>
        /// General tracking protection settings; unlike the custom preset they do not depend on the
        /// tracking level.
        /// </summary>
        GeneralTrackingProtectionSettings GeneralTrackingProtectionSettings { get; set; }

        /// <summary>
        /// Gets WizardSettings.
        /// </summary>
        WizardSettings WizardSettings { get; set; }

        /// <summary>
        /// Saves tracking protection settings for custom level silently without UI updates.
        /// </summary>
        /// <param name="trackingProtectionSettings">Tracking protection settings.</param>
        void SaveTrackingProtectionSettingsCustomPresetSilent(
            CustomTrackingProtectionSettings trackingProtectionSettings);

        /// <summary>
        /// Resets tracking protection settings for custom level to preset's defaults.
        /// </summary>
        /// <param name="trackingSettingsLevel">Settings level.</param>
        void ResetTrackingProtectionSettingsCustomPresetToLevel(TrackingSettingsLevel trackingSettingsLevel);

        /// <summary>
        /// Checks proxy configuration.
        /// </summary>
        /// <returns>True if proxy is registered in OS and working, false - if not.</returns>
        bool CheckProxyConfiguration();

        /// <summary>
        /// Resets settings to defaults.
        /// </summary>
        void ResetSettingsToDefaults();

        /// <summary>
        /// Resets advanced settings to defaults.
        /// </summary>
        void ResetAdvancedSettingsToDefaults();

        /// <summary>
        /// Export settings to file.
        /// </summary>
        /// <param name="exportPath"> Path to a file with its name for export. </param>
        void ExportSettings(string exportPath);

        /// <summary>
        /// Imports settings from a file.
        /// </summary>
        /// <param name="importPath"> Path to a file with its name for import. </param>
        /// <returns> True if it is imported successfully, false if not. </returns>
        bool ImportSettings(string importPath);

        /// <summary>
        /// Imports settings from an URL.
        /// </summary>
        /// <param name="settingsUrl"> Settings URL. </param>
        /// <returns> True if it is imported successfully, false if not. </returns>
        bool ImportSettingsFromUrl(string settingsUrl);

        /// <summary>
        /// Gets the url using which our settings could be installed
        /// </summary>
        /// <returns> Export url </returns>
        string CreateExportUrlForShareSettings();

        /// <summary>
        /// Reinstalls SSL certificate
        /// </summary>
        void ReinstallSslCertificate();

        /// <summary>
        /// Applies Wizard settings
        /// </summary>
        void ApplyWizardSettings(WizardViewModelSettings wizardSettings);

        /// <summary>
        /// Performs safebrowsing update request.
        /// </summary>
        /// <returns>Safebrowsing update result.</returns>
        EntityUpdateStatus PerformSafebrowsingUpdate();

        /// <summary>
        /// Performs crlite update request.
        /// </summary>
        /// <returns>Crlite update result.</returns>
        EntityUpdateStatus PerformCrliteUpdate();
    }
}
