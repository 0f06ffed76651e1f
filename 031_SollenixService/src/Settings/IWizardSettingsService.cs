using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// WizardSettingsService interface.
    /// </summary>
    public interface IWizardSettingsService
    {
        /// <summary>
        /// Gets or sets wizard settings
        /// </summary>
        WizardSettings WizardSettings { get; set; }
    }
}
