using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// AnnoyancesSettingsService interface.
    /// </summary>
    public interface IAnnoyancesSettingsService
    {
        /// <summary>
        /// Gets or sets annoyances settings
        /// </summary>
        AnnoyancesSettings AnnoyancesSettings { get; set; }

        /// <summary>
        /// Resets settings
        /// </summary>
        void ResetSettings();
    }
}
