using System.Linq;
using SolleNix.Sciter.Types;
using Sollenix.Global.Model.Domains;
using Sollenix.UI;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.Service;
using Sollenix.UI.Sciter;
using Sollenix.UI.Utils;

namespace SolleNix.Sciter
{
	/// <summary>
	/// Endpoint the Sciter screens call for parental control settings: the allow and block domain
	/// lists, their import and export, and the password check that resumes a suspended action.
	/// </summary>
	public class ParentalControlSettingsService : IParentalControlSettingsService
    {
        #region fields

        private IMappingService<ParentalControlSettings> m_ParentalControlMappingService;
        private IClientAccessService                     m_ClientAccessService;
        private IClientUiWindowsService                  m_ClientWindowsUiService;
        private IClientDomainsListService                m_ClientDomainsListService;
        #endregion

        /// <summary>
        /// Creates the service and resolves its dependencies.
        /// </summary>
        public ParentalControlSettingsService()
        {
            // Dependencies are resolved once here, so the IoC container must already hold every
            // registration before the first instance is created.
            ResolveServices();
        }

        /// <summary>
        /// Initializes services used to performing logics.
        /// </summary>
        private void ResolveServices()
        {
            // All four services are resolved eagerly. A missing registration therefore fails
            // construction of this service, not a later call.
            m_ParentalControlMappingService = ClientServiceLocator.IoC.Resolve<IMappingService<ParentalControlSettings>>();
            m_ClientAccessService           = ClientServiceLocator.IoC.Resolve<IClientAccessService>();
            m_ClientWindowsUiService        = ClientServiceLocator.IoC.Resolve<IClientUiWindowsService>();
            m_ClientDomainsListService      = ClientServiceLocator.IoC.Resolve<IClientDomainsListService>();
        }

        /// <summary>
        /// Parent control settings.
        /// </summary>
        private ParentalControlSettings ParentalControlSettings => m_ParentalControlMappingService.GetValue();

        /// <summary>
        /// Returns parent control settings.
        /// </summary>
        public ParentalControlSettings GetParentalControlSettings(EmptyValue obj)
        {
            // Each read goes through the mapping service, so callers get whatever GetValue returns
            // at that moment rather than a copy held here.
            return ParentalControlSettings;
        }

        /// <summary>
        /// Sets parent control settings.
        /// </summary>
        public OperationResult SetParentalControlSettings(ParentalControlSettings settings)
        {
            // OperationHelper.Run turns the save into an OperationResult, so a failure is reported
            // to the screen instead of being thrown across the Sciter boundary.
            return OperationHelper.Run(() => m_ParentalControlMappingService.SaveValue(settings));
        }


        #region Domain allowlist

        /// <summary>
        /// It will add or edit domain to allowlist and save changes.
        /// </summary>
        /// <param name="domain">Editing domain.</param>
        public OperationResult AddOrEditDomainAllowlist(Domain domain)
        {
            return OperationHelper.Run(() => AddOrEditDomainAllowlistInner(domain));
        }

        /// <summary>
        /// Adds allowlist domain or it will rewrite existing.
        /// </summary>
        /// <param name="domain">Editing domain.</param>
        private void AddOrEditDomainAllowlistInner(Domain domain)
        {
            m_ParentalControlMappingService.ApplyChanges(settings =>
            {
                // Uid is the identity key: a domain whose Uid is already listed replaces that
                // entry, and any other Uid is added.
                ListHelper.AddOrReplace(settings.DomainsAllowlist.Domains, domain, it => it.Uid == domain.Uid);
            });
        }

        /// <summary>
        /// Removes domain from allowlist.
        /// </summary>
        /// <param name="domainUid">Domain uid in <see cref="StringValue"/>.</param>
        public OperationResult DeleteDomainAllowlist(StringValue domainUid)
        {
            return OperationHelper.Run(() => DeleteDomainAllowlistInner(domainUid.Value));
        }

        /// <summary>
        /// Removes domain from allowlist.
        /// </summary>
        /// <param name="domainUid">Domain uid in string format.</param>
        private void DeleteDomainAllowlistInner(string domainUid)
        {
            m_ParentalControlMappingService.ApplyChanges(settings =>
            {
                // Removes at most one entry with a matching Uid, so duplicates of a Uid would need
                // repeated calls.
                ListHelper.RemoveExistingItems(settings.DomainsAllowlist.Domains, it => it.Uid == domainUid, 1);
            });
        }

        /// <summary>
        /// Exports allowlist domain list into file.
        /// </summary>
        public OperationResult ExportDomainsAllowlist(StringValue path)
        {
            // Exports the list stored under the parental control allow-list type. Nothing from the settings held
            // here is passed in, so it relies on the allowlist already having been saved.
            return OperationHelper.Run(() => m_ClientDomainsListService.ExportDomainsList(path.Value, DomainsListType.ParentalControlAllowList));
        }

        /// <summary>
        /// Clears all domains in allowlist.
        /// </summary>
        public OperationResult ClearDomainsAllowlist(StringValue obj)
        {
            return OperationHelper.Run(ClearDomainsAllowListInner);
        }

        /// <summary>
        /// Clears allowlist domains and saves changes.
        /// </summary>
        private void ClearDomainsAllowListInner()
        {
            m_ParentalControlMappingService.ApplyChanges(settings => settings.DomainsAllowlist.Domains.Clear());
        }

        /// <summary>
        /// Imports allowlist domain list.
        /// </summary>
        public DomainsListOperationResult ImportDomainsAllowList(StringValue path)
        {
            // The second delegate supplies the list returned in the result, read from the settings
            // again after the import.
            return OperationHelper.Run(() => ImportDomainsAllowListInner(path.Value), () => ParentalControlSettings.DomainsAllowlist);
        }

        /// <summary>
        /// Imports domains allowlist.
        /// </summary>
        /// <param name="path">File path.</param>
        /// <returns><see cref="DomainsList"/>.</returns>
        private DomainsList ImportDomainsAllowListInner(string path)
        {
            var imported = m_ClientDomainsListService.ImportDomainsList(path, DomainsListType.ParentalControlAllowList);
            // The protobuf list from the import is mapped to the Sciter model and assigned to the
            // settings object from GetValue. This goes through no ApplyChanges call, unlike the
            // add, edit and delete paths.
            ParentalControlSettings.DomainsAllowlist = SciterConversionHelper.ResolveMapper<Sollenix.Global.Model.Protobuf.DomainsList, DomainsList>().Map(imported);
            return ParentalControlSettings.DomainsAllowlist;
        }

        #endregion


        #region Domain blocklist

        /// <summary>
        /// Adds new domain to blocklist if it not exists and performs changes.
        /// </summary>
        /// <param name="domain">Editing domain.</param>
        public OperationResult AddOrEditDomainBlocklist(Domain domain)
        {
            // Same Uid-keyed add-or-replace rule as the allowlist, applied to the blocklist.
            return OperationHelper.Run(() => AddOrEditDomainBlocklistInner(domain));
        }

        /// <summary>
        /// Adds or edit blocklist domain.
        /// </summary>
        /// <param name="domain">Editing domain.</param>
        private void AddOrEditDomainBlocklistInner(Domain domain)
        {
            m_ParentalControlMappingService.ApplyChanges(settings =>
            {
                ListHelper.AddOrReplace(settings.DomainsBlocklist.Domains, domain, it => it.Uid == domain.Uid);
            });
        }

        /// <summary>
        /// Removes domain from blocklist.
        /// </summary>
        /// <param name="path">Domain uid.</param>
        public OperationResult DeleteDomainBlocklist(StringValue path)
        {
            return OperationHelper.Run(() => DeleteDomainBlocklistInner(path.Value));
        }

        /// <summary>
        /// Removes domain from blocklist.
        /// </summary>
        /// <param name="domainUid">Domain uid in string format.</param>
        private void DeleteDomainBlocklistInner(string domainUid)
        {
            m_ParentalControlMappingService.ApplyChanges(settings =>
            {
                // Removes at most one blocklist entry whose Uid matches. An unknown Uid leaves the
                // list as it is.
                ListHelper.RemoveExistingItems(settings.DomainsBlocklist.Domains, it => it.Uid == domainUid, 1);
            });
        }

        /// <summary>
        /// Exports blocklist domain list into file.
        /// </summary>
        public OperationResult ExportDomainsBlocklist(StringValue path)
        {
            // Exports the list stored under the parental control block-list type, so unsaved changes to the
            // blocklist would not appear in the file.
            return OperationHelper.Run(() => m_ClientDomainsListService.ExportDomainsList(path.Value, DomainsListType.ParentalControlBlockList));
        }

        /// <summary>
        /// Imports domain list into blocklist from file.
        /// </summary>
        /// <param name="path">File path.</param>
        public DomainsListOperationResult ImportDomainsBlocklist(StringValue path)
        {
            return OperationHelper.Run(() => ImportDomainsBlocklistInner(path.Value), () => ParentalControlSettings.DomainsBlocklist);
        }

        /// <summary>
        /// Imports domains blocklist.
        /// </summary>
        /// <param name="path">File path.</param>
        private DomainsList ImportDomainsBlocklistInner(string path)
        {
            var imported = m_ClientDomainsListService.ImportDomainsList(path, DomainsListType.ParentalControlBlockList);
            // Replaces the whole blocklist with the imported one instead of merging, and again
            // outside ApplyChanges.
            ParentalControlSettings.DomainsBlocklist = SciterConversionHelper.ResolveMapper<Sollenix.Global.Model.Protobuf.DomainsList, DomainsList>().Map(imported);
            return ParentalControlSettings.DomainsBlocklist;
        }

        /// <summary>
        /// Clears all domains in blocklist.
        /// </summary>
        public OperationResult ClearDomainsBlocklist(EmptyValue obj)
        {
            return OperationHelper.Run(ClearDomainsBlocklistInner);
        }

        /// <summary>
        /// Checks the password and resumes the suspended execution context, otherwise resets access.
        /// </summary>
        /// <param name="obj">Is access allowed.</param>
        /// <returns><see cref="EmptyValue"/>.</returns>
        public EmptyValue ContinueWithAccessChecked(BoolValue obj)
        {
            // Both conditions must hold to resume: the dialog reports success and the stored
            // password passes CheckAccess. In every other case access is reset.
            if (obj.Value && m_ClientAccessService.CheckAccess(ParentalControlSettings.Password))
            {
                m_ClientAccessService?.ResumeSuspendedExecutionContext();
            }
            else
            {
                // Reset runs both when the dialog is declined and when the password check fails.
                m_ClientAccessService.Reset();
            }
            
            return EmptyValue.Instance;
        }

        /// <summary>
        /// Called when the password dialog closes; it hides the main window.
        /// </summary>
        public EmptyValue ContinueWithPasswordDialogClosed(EmptyValue obj)
        {
            m_ClientWindowsUiService.HideMainWindow();
            return EmptyValue.Instance;
        }

        /// <summary>
        /// Clears blocklist domains and performs changes.
        /// </summary>
        private void ClearDomainsBlocklistInner()
        {
            void ChangeAction(ParentalControlSettings settings)
            {
                settings.DomainsBlocklist.Domains.Clear();
            }

            // Clears only the blocklist domains; the allowlist is left unchanged.
            m_ParentalControlMappingService.ApplyChanges(ChangeAction);
        }

        #endregion
    }
}
