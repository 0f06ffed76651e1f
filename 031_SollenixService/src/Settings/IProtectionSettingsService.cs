using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using System;
using Sollenix.Commons.Model.GeneralInterfaces;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// ProtectionSettingsService interface.
    /// </summary>
    public interface IProtectionSettingsService : IStateful, IDisposable
    {
        /// <summary>
        /// Gets or sets protection settings
        /// </summary>
        ProtectionSettings ProtectionSettings { get; set; }

        /// <summary>
        /// Gets the current TrackingProtectionSettingsPreset from <see cref="WindowsTrackingBlockingService"/>.
        /// </summary>
        /// <returns>The current setting preset.</returns>
        TrackingProtectionSettingsPreset TrackingProtectionSettingsPreset { get; set; }

        /// <summary>
        /// Gets and sets the current GeneralTrackingProtectionSettings from <see cref="WindowsTrackingBlockingService"/>.
        /// </summary>
        GeneralTrackingProtectionSettings GeneralTrackingProtectionSettings { get; set; }

        /// <summary>
        /// Resets the custom preset of the tracking protection settings to level
        /// </summary>
        /// <param name="trackingSettingsLevel">The level we want to set tracking protection settings to</param>
        void ResetTrackingProtectionSettingsCustomPresetToLevel(TrackingSettingsLevel trackingSettingsLevel);

        /// <summary>
        /// Reset all windows tracking protection settings and all sollenix tracking settings to default
        /// It should be used when reset from Windows user settings
        /// </summary>
        void ResetTrackingProtectionToDefault();
    }
}
