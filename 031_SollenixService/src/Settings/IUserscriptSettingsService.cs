using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// UserscriptSettingsService interface.
    /// </summary>
    public interface IUserscriptSettingsService
    {
        /// <summary>
        /// Gets or sets userscript settings
        /// </summary>
        UserscriptSettings UserscriptSettings { get; set; }
    }
}
