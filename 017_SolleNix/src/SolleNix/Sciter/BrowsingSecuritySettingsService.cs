/*
 * Lets the Sciter UI read and save browsing security settings through a mapping service that is
 * resolved once from the client service locator in the constructor. Reads return the mapped value
 * directly. Saves go through OperationHelper.Run so the UI receives an OperationResult.
 */
using Sollenix.UI;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
    public class BrowsingSecuritySettingsService : IBrowsingSecuritySettingsService
    {
        private IMappingService<BrowsingSecuritySettings> m_BrowsingSecuritySettingsMappingService;

        private void ResolveServices()
        {
            m_BrowsingSecuritySettingsMappingService = ClientServiceLocator.IoC.Resolve<IMappingService<BrowsingSecuritySettings>>();

        }
        
        /// <summary>
        /// Unlike the save path, the read is not passed through OperationHelper.Run, so any
        /// exception from GetValue reaches the caller.
        /// </summary>
        public BrowsingSecuritySettings GetBrowserSecuritySettings(EmptyValue obj)
        {
            return m_BrowsingSecuritySettingsMappingService.GetValue();
        }

        public OperationResult SetBrowserSecuritySettings(BrowsingSecuritySettings settings)
        {
            return OperationHelper.Run(() => m_BrowsingSecuritySettingsMappingService.SaveValue(settings));
        }

        public BrowsingSecuritySettingsService()
        {
            ResolveServices();
        }
    }
}
