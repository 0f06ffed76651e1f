/*
 * Serves the Sciter UI's advanced settings page. Reads come from the client settings service and
 * are wrapped in the Sciter model. A write converts the Sciter model back to the protobuf model,
 * saves it in a reloadable storage, and then asks the UI application API client to apply startup
 * parameters. A reset is left to the client settings service. All three services are resolved in
 * the constructor.
 */
using SolleNix.Sciter.Types;
using Sollenix.Commons.Mapping;
using Sollenix.Ipc.Client;
using static Sollenix.UI.ClientServiceLocator;
using Sollenix.UI.Sciter;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using Sollenix.UI.Service;

namespace SolleNix.Sciter
{
    [CreatesMappingFor(typeof(AdvancedSettings))]
    public class AdvancedSettingsService : IAdvancedSettingsService
    {
        /// <summary>
        /// The fully qualified protobuf type is spelled out because a Sciter type with the same
        /// short name is also in scope.
        /// </summary>
        private IReloadableStorage<Sollenix.Global.Model.Protobuf.WindowsAdvancedSettings> m_WindowsAdvancedSettingsService;

        private IClientSettingsService m_ClientSettingsService;
        private IUiApplicationApiClient m_ApiClient;

        private void ResolveServices()
        {
            m_ClientSettingsService = IoC.Resolve<IClientSettingsService>();
            m_WindowsAdvancedSettingsService = IoC.Resolve<IReloadableStorage<Sollenix.Global.Model.Protobuf.WindowsAdvancedSettings>>();
            m_ApiClient = IoC.Resolve<IUiApplicationApiClient>();
        }

        /// <inheritdoc />
        [CreatesMappingFor(typeof(WindowsAdvancedSettings))]
        public AdvancedSettings GetAdvancedSettings(EmptyValue obj)
        {
            return new AdvancedSettings(m_ClientSettingsService.WindowsAdvancedSettings);
        }

        /// <inheritdoc />
        public OperationResult SetAdvancedSettings(AdvancedSettings advancedSettings)
        {
            return OperationHelper.Run(
                () =>
                {
                    // FromSciter maps the UI-side WindowsAdvancedSettings to the protobuf type
                    // that the storage holds.
                    var windowsAdvancedSettings =
                        advancedSettings.WindowsAdvancedSettings.FromSciter<WindowsAdvancedSettings, Sollenix.Global.Model.Protobuf.WindowsAdvancedSettings>();
                    m_WindowsAdvancedSettingsService.SaveValue(windowsAdvancedSettings);
                    // Runs only after SaveValue returns, so the startup parameters are applied
                    // once the new settings are stored. An exception from SaveValue ends the
                    // lambda before this call.
                    m_ApiClient.SetApplicationStartupParameters();
                });
        }

        /// <inheritdoc />
        public OperationResult ResetToDefaults(EmptyValue obj)
        {
            return OperationHelper.Run(() => { m_ClientSettingsService.ResetAdvancedSettingsToDefaults(); });
        }

        public AdvancedSettingsService()
        {
            ResolveServices();
        }
    }
}
