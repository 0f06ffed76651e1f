using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// AppManagementSettingsService interface.
    /// </summary>
    public interface IAppManagementSettingsService
    {
        /// <summary>
        /// Gets or sets protection settings
        /// </summary>
        AppManagementSettings AppManagementSettings { get; set; }
        /// <summary>
        /// Reads whether applications unknown to the filter are filtered by default.
        /// </summary>
        bool IsFilterUnknownAppsByDefault();
        /// <summary>
        /// Sets whether applications unknown to the filter are filtered by default.
        /// </summary>
        void SetFilterUnknownAppsByDefault(bool value);
    }
}
