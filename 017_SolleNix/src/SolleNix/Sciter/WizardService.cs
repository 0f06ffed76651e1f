/*
 * Reads and writes the wizard settings held by the client settings service, which it resolves once
 * when constructed.
 */
using Sollenix.UI;
using Sollenix.UI.Service;
using Sollenix.UI.SciterMapping;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
    public class WizardService: IWizardService
    {
        private IClientSettingsService m_ClientSettingsService;
        
        public void ResolveServices()
        {
            m_ClientSettingsService = ClientServiceLocator.IoC.Resolve<IClientSettingsService>();
        }

        public WizardSettings GetWizardSettings(EmptyValue obj)
        {
            return m_ClientSettingsService.WizardSettings;
        }

        public OperationResult SetWizardSettings(WizardSettings obj)
        {
            // OperationHelper.Run wraps the assignment and reports its outcome as an
            // OperationResult.
            return OperationHelper.Run(() => m_ClientSettingsService.WizardSettings = obj);
        }

        public WizardService()
        {
            // Resolving here sets the field before either accessor can run.
            ResolveServices();
        }
    }
}
