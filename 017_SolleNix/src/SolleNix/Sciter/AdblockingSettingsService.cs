/*
 * Serves the Sciter UI's ad-blocking settings page. Settings are read and saved through a mapping
 * service, and the filter editor is opened through the client window service. Both services are
 * resolved once in the constructor, so every public method relies on that call having run. The
 * save and editor calls are wrapped in OperationHelper.Run, which turns the action into the
 * OperationResult the UI receives.
 */
using SolleNix.Sciter.Types;
using Sollenix.Commons.Model.AdBlocker;
using static Sollenix.UI.ClientServiceLocator;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.Service;

namespace SolleNix.Sciter
{
    public class AdblockingSettingsService : IAdblockingSettingsService
    {
        private IMappingService<AdblockingSettings> m_AdblockingSettingsMappingService;

        private IClientUiWindowsService m_ClientUiWindowsService;

        private void ResolveServices()
        {
            m_ClientUiWindowsService = IoC.Resolve<IClientUiWindowsService>();
            m_AdblockingSettingsMappingService = IoC.Resolve<IMappingService<AdblockingSettings>>();
        }

        /// <summary>
        /// Nothing is cached in this class; each read calls GetValue on the mapping service, so
        /// GetAdblockingSettings returns what the service holds at that moment.
        /// </summary>
        private AdblockingSettings AdblockingSettings => m_AdblockingSettingsMappingService.GetValue();

        /// <inheritdoc />
        public AdblockingSettings GetAdblockingSettings(EmptyValue obj)
        {
            return AdblockingSettings;
        }

        /// <inheritdoc />
        public OperationResult SetAdblockingSettings(AdblockingSettings adblockingSettings)
        {
            // Saving is passed to the mapping service, and the returned OperationResult is
            // whatever OperationHelper.Run reports for that action.
            return OperationHelper.Run(
                () => SetAdblockingSettingsInner(adblockingSettings));
        }

        private void SetAdblockingSettingsInner(AdblockingSettings adblockingSettings)
        {
            m_AdblockingSettingsMappingService.SaveValue(adblockingSettings);
        }

        /// <inheritdoc />
        public OperationResult ExportDomainsAllowlist(StringValue path)
        {
            return new OperationResult();
        }

        /// <inheritdoc />
        public DomainsListOperationResult ImportDomainsAllowList(StringValue path)
        {
            return new DomainsListOperationResult();
        }

        /// <inheritdoc />
        public OperationResult ClearDomainsAllowlist(EmptyValue obj)
        {
            return new OperationResult();
        }

        /// <inheritdoc />
        public OperationResult OpenFilterEditor(EmptyValue obj)
        {
            return OperationHelper.Run(() =>
            {
                // Uses the standard subscription type, the same type that AdblockingFilterService
                // declares for its rules.
                m_ClientUiWindowsService.ShowFilterEditor(FilterSubscriptionType.Standard);
            });
        }

        /// <inheritdoc />
        public OperationResult OpenFilterEditorByFilterId(StringValue filterUid)
        {
            return OperationHelper.Run(OpenFilterEditorByFilterIdInner);
        }

        private void OpenFilterEditorByFilterIdInner()
        {
            m_ClientUiWindowsService.ShowFilterEditor(FilterSubscriptionType.Standard);
        }

        public AdblockingSettingsService()
        {
            ResolveServices();
        }
    }
}
