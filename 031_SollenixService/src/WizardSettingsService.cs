using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// Caches the wizard settings after the first read and writes every change through to
    /// preferences (as AppManagementSettingsService does for its settings).
    /// </summary>
    public class WizardSettingsService : IWizardSettingsService
    {
        private readonly IPreferencesService preferencesService;
        private WizardSettings wizardSettings;

        public WizardSettingsService(IPreferencesService preferencesService)
        {
            this.preferencesService = preferencesService;
        }

        public WizardSettings WizardSettings
        {
            // A null result from the store is not cached, so later reads ask again.
            get => wizardSettings ?? (wizardSettings = preferencesService.GetWizardSettings());
            set
            {
                preferencesService.SaveWizardSettings(value);
                wizardSettings = value;

                Logger.Info("WizardSettings set.");
            }
        }
    }
}
