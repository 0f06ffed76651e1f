using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// GeneralSettingsService interface.
    /// </summary>
    public interface IGeneralSettingsService
    {
        /// <summary>
        /// Gets or sets general settings
        /// </summary>
        GeneralSettings GeneralSettings { get; set; }

        /// <summary>
        /// Gets filters update period
        /// </summary>
        long GetFiltersUpdatePeriod();
    }
}
