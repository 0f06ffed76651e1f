/*
 * Exposes general application settings to the Sciter UI as a read and save pair over one mapping
 * service. That service is resolved once in the constructor.
 */
using SolleNix.Sciter.Types;
using static Sollenix.UI.ClientServiceLocator;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.SciterMapping;

namespace SolleNix.Sciter
{
    #region Using Directives

    #endregion

    /// <summary>
    /// Class which implements Sciter to App methods for general application settings
    /// </summary>
    public class ApplicationSettingsService : IApplicationSettingsService
    {
        #region

        private IMappingService<ApplicationSettings> m_ApplicationSettingsMappingService;

        public ApplicationSettingsService()
        {
            this.ResolveServices();
        }

        #endregion

        #region IApplicationSettingsService implementation

        public ApplicationSettings GetApplicationSettings(EmptyValue obj)
        {
            // Returns whatever the mapping service currently holds; this class adds no caching.
            return this.m_ApplicationSettingsMappingService.GetValue();
        }

        public OperationResult SetApplicationSettings(ApplicationSettings applicationSettings)
        {
            // The save runs inside OperationHelper.Run, and its OperationResult goes back to the
            // UI instead of the call returning nothing.
            return OperationHelper.Run(() => this.m_ApplicationSettingsMappingService.SaveValue(applicationSettings));
        }

        #endregion

        #region Resolve dependencies

        private void ResolveServices()
        {
            // Resolved at construction, so the two public methods depend on the IoC container
            // having this mapping registered.
            this.m_ApplicationSettingsMappingService = IoC.Resolve<IMappingService<ApplicationSettings>>();
        }

        #endregion
    }
}
