/*
 * Backs the extension settings screen: it reads and saves the ExtensionsSettings list through a
 * mapping service, and hands updating, reinstalling, resetting and opening the GM storage window
 * to the client extension and window services. Settings entries are keyed by Uid, and that Uid is
 * matched against the Name of client extensions and of non-default extension metas to link the two
 * views. Most public methods run their work through OperationHelper.Run and return its result. The
 * three services are resolved from the service locator once, in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using Sollenix.Commons.Exceptions;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Userscripts;
using Sollenix.UI;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.Sciter;
using Sollenix.UI.Service;
using Sollenix.UI.Utils;
using EntityUpdateStatus = Sollenix.Service.Models.EntityUpdateStatus;
using Exception = System.Exception;

namespace SolleNix.Sciter
{
    public class ExtensionsSettingsService: IExtensionsSettingsService
    {
		private IMappingService<ExtensionsSettings> m_ExtensionsSettingsMappingService;
		private IClientExtensionService m_ClientExtensionService;
		private IClientUiWindowsService m_ClientUiWindowsService;

		/// <summary>
		/// Every other member reads one of these fields, so the constructor calls this first; the
		/// locator must already hold these registrations when the class is created.
		/// </summary>
		private void ResolveServices()
		{
			m_ExtensionsSettingsMappingService = ClientServiceLocator.IoC.Resolve<IMappingService<ExtensionsSettings>>();
			m_ClientExtensionService = ClientServiceLocator.IoC.Resolve<IClientExtensionService>();
			m_ClientUiWindowsService = ClientServiceLocator.IoC.Resolve<IClientUiWindowsService>();
		}

		/// <summary>
		/// Not a cached value: each read calls GetValue and each write calls SaveValue on the
		/// mapping service, so a method that reads the property twice makes two separate fetches.
		/// </summary>
		private ExtensionsSettings ExtensionsSettings
		{
			get => m_ExtensionsSettingsMappingService.GetValue();
			set => m_ExtensionsSettingsMappingService.SaveValue(value);
		}

		public ExtensionsSettingsService()
		{
			ResolveServices();
		}
        public ExtensionsSettings GetExtensionsSettings(EmptyValue obj)
        {
	        return ExtensionsSettings;
        }

        public OperationResult SetExtensionsSettings(ExtensionsSettings settings)
        {
	        // Replaces the whole settings object through the property setter, which means a single
	        // SaveValue call.
	        return OperationHelper.Run(() => ExtensionsSettings = settings);
        }

        public OperationResult AddOrEditExtension(AddOrEditExtensionRequest obj)
        {
	        return OperationHelper.Run(() =>
	        {
		        // Duplicate check by Uid against the current settings. For example, adding Uid "a"
		        // when "a" is already stored and OverrideExisting is false throws
		        // ObjectWithThisNameAlreadyExistsException carrying "a"; with OverrideExisting
		        // true the request goes on to AddOrReplace, which matches on the same Uid.
		        var addedExtension = ExtensionsSettings.Extensions.Extensions_.FirstOrDefault(it => it.Uid == obj.ExtensionMeta.Uid);
		        if (addedExtension != null && !obj.OverrideExisting)
		        {
			        throw new ObjectWithThisNameAlreadyExistsException(addedExtension.Uid);
		        }

		        // An empty DownloadUrl means only Content is given, so the script text is parsed
		        // as a check before anything is stored; a parse failure throws out of the lambda
		        // and ApplyChanges is never reached.
		        if (string.IsNullOrEmpty(obj.ExtensionMeta.DownloadUrl))
		        {
			        TryGetNewExtensionMeta(obj.ExtensionMeta);
		        }

		        // The change goes through ApplyChanges on the mapping service rather than the
		        // property, with AddOrEditExtensionMeta editing the settings object handed to it.
		        m_ExtensionsSettingsMappingService.ApplyChanges(settings => AddOrEditExtensionMeta(settings, obj.ExtensionMeta));
	        });
        }

        /// <summary>
        /// Returns nothing and only validates: if the client service cannot build userscript
        /// metadata from Content, it logs the name and throws ExtensionParseException with the
        /// localized InvalidExtension text.
        /// </summary>
        private void TryGetNewExtensionMeta(ExtensionMeta extensionsMeta)
        {
	        Logger.Verbose("Try to get new extensions meta.");
	        if (m_ClientExtensionService.GetUserscriptMetaFromContent(extensionsMeta.Content, false, null) != null)
	        {
		        return;
	        }

	        Logger.Warn("Extension {0} is not valid.", extensionsMeta.Name);
	        throw new ExtensionParseException(string.Format(StringResources.InvalidExtension, extensionsMeta.Name));
        }

        private static void AddOrEditExtensionMeta(ExtensionsSettings settings, ExtensionMeta extensionMeta)
        {
	        // The target entry is the one whose Uid matches, the same key used by the duplicate
	        // check in AddOrEditExtension.
	        ListHelper.AddOrReplace(settings.Extensions.Extensions_, extensionMeta, 
				it => it.Uid == extensionMeta.Uid);
        }

        public OperationResult DeleteExtension(StringValue uid)
        {
            return OperationHelper.Run(() =>
            {
                // Every entry whose Uid equals the requested value is given to RemoveExistingItems
                // inside ApplyChanges.
                m_ExtensionsSettingsMappingService.ApplyChanges(settings =>
                    ListHelper.RemoveExistingItems(settings.Extensions.Extensions_, it => it.Uid == uid.Value));
            });
        }

        public ExtensionsUpdateResult UpdateExtensions(EmptyValue obj)
        {
	        var extensionUpdateResults = m_ClientExtensionService.UpdateExtensions();
	        // Only null counts as total failure, and then every stored extension is reported with
	        // ExtensionUpdateErrorNotify; a non-null list, even an empty one, goes to the success
	        // path.
	        if (extensionUpdateResults == null)
	        {
		        Logger.Warn("Failed to update extensions, because service has returned null.");
		        return GetFailedExtensionUpdateResult();
	        }

	        return GetSuccessfulExtensionUpdateResult(extensionUpdateResults);
        }

        public ExtensionMetaOperationResult ParseExtensionMeta(StringValue obj)
        {
	        // The string is passed to GetUserscriptMeta as a URL; the second delegate handed to
	        // OperationHelper.Run returns null, where GetExtensionContent passes a new
	        // ExtensionMeta instead.
	        return OperationHelper.Run(() => GetExtensionMeta(obj.Value), () => null);
        }

        private ExtensionMeta GetExtensionMeta(string url)
        {
	        return SciterConversionHelper.ToSciter<UserscriptMeta, ExtensionMeta>(m_ClientExtensionService.GetUserscriptMeta(url));
        }

        public OperationResult OpenGmStorage(StringValue obj)
        {
	        return OperationHelper.Run(() =>
	        {
		        // The settings entry and the client extension are linked by Uid equal to Name;
		        // First throws InvalidOperationException when either has no match, so an unknown
		        // uid fails before any window opens.
		        var extensionMeta = ExtensionsSettings.Extensions.Extensions_.First(it => it.Uid == obj.Value);
		        var extensionUi = m_ClientExtensionService.Extensions.First(it => it.Name == extensionMeta.Uid);
		        m_ClientUiWindowsService.OpenGmStorageEditor(extensionUi);
	        });
        }

        public Extensions GetExtensionsAffectedByResettingToDefault(EmptyValue obj)
        {
	        var result = new Extensions();
	        var nonDefaultExtensionInfos = m_ClientExtensionService.GetNonDefaultExtensions();
	        // Keeps settings entries, in settings order, whose Uid equals the Meta.Name of some
	        // non-default extension; the inner Any scans the whole info list for each entry. With
	        // no non-default extensions the result is an empty Extensions.
	        var extensions = ExtensionsSettings.Extensions.Extensions_.Where(e => nonDefaultExtensionInfos.Any(info => info.Meta.Name == e.Uid));
	        result.Extensions_.AddRange(extensions);
	        return result;
        }

        public OperationResult ResetToDefaults(EmptyValue obj)
        {
	        return OperationHelper.Run(() => m_ClientExtensionService.ResetExtensionsToDefaults());
        }

        public OperationResult ReinstallExtension(StringValue obj)
        {
	        return OperationHelper.Run(() =>
	        {
		        // Unlike OpenGmStorage, the value is matched directly against the client extension
		        // Name, with no lookup in the settings list.
		        var extensionUi = m_ClientExtensionService.Extensions.First(it => it.Name == obj.Value);
		        m_ClientExtensionService.ReinstallExtension(extensionUi);
	        });
        }

        public ExtensionMetaOperationResult GetExtensionContent(StringValue obj)
        {
            return OperationHelper.Run(() => GetExtensionContentInner(obj.Value), () => new ExtensionMeta());
        }

        private ExtensionMeta GetExtensionContentInner(string uid)
        {
	        // FindExtensionUi resolves the uid through the settings list first, and the list is
	        // then read again for the meta; the code fetched with the flag true is set on the
	        // Clone() result, which is what the caller receives.
	        var extensionUi = FindExtensionUi(uid);
	        var extensionContent = m_ClientExtensionService.GetExtensionCode(extensionUi.Name, true);
	        var extensionMeta = ExtensionsSettings.Extensions.Extensions_.First(it => it.Uid == uid).Clone();
	        extensionMeta.Content = extensionContent;
	        return extensionMeta;
        }

        private static ExtensionsUpdateResult GetSuccessfulExtensionUpdateResult(
	        List<Sollenix.Service.Models.Model.Update.UpdateResult<Sollenix.Global.Model.Userscripts.UserscriptInfo>> extensionUpdateResults)
        {
	        var extensionsUpdateResult = new ExtensionsUpdateResult();
	        foreach (var updateResult in extensionUpdateResults)
	        {
		        // Only SuccessfullyUpdated and Failed produce an entry; any other status is logged
		        // and dropped. Results with the statuses SuccessfullyUpdated, Failed and one other
		        // yield two entries: Ok and ExtensionUpdateErrorNotify.
		        if (updateResult.EntityUpdateStatus != EntityUpdateStatus.SuccessfullyUpdated &&
		            updateResult.EntityUpdateStatus != EntityUpdateStatus.Failed)
		        {
			        Logger.Verbose("Skipped result for {0}, because status is {1}.", updateResult.ResultItem.Meta.Name,
				        updateResult.EntityUpdateStatus);
			        continue;
		        }

		        var extensionMeta = SciterConversionHelper.ToSciter<UserscriptMeta, ExtensionMeta>(updateResult.ResultItem.Meta);
		        // Failed maps to ExtensionUpdateErrorNotify; SuccessfullyUpdated maps to Ok.
		        var errorCode = updateResult.EntityUpdateStatus == EntityUpdateStatus.Failed
			        ? ErrorCode.ExtensionUpdateErrorNotify
			        : ErrorCode.Ok;
		        var extensionUpdateResult = new ExtensionMetaOperationResult(new OperationResult(errorCode), extensionMeta);
		        extensionsUpdateResult.UpdateResults.Add(extensionUpdateResult);
		        Logger.Verbose("Result data for {0}: version: {1}, last time updated: {2}, is enabled: {3}, update status: {4}, error code: {5}", updateResult.ResultItem.Meta.Name, 
			        updateResult.ResultItem.Meta.Version, updateResult.ResultItem.LastUpdateTime, updateResult.ResultItem.IsEnabled, updateResult.EntityUpdateStatus, errorCode);
	        }

	        return extensionsUpdateResult;
        }

        /// <summary>
        /// Builds one ExtensionUpdateErrorNotify entry for each extension in the settings, so an
        /// empty settings list gives an empty result.
        /// </summary>
        private ExtensionsUpdateResult GetFailedExtensionUpdateResult()
        {
	        var result = new ExtensionsUpdateResult();
	        foreach (var extension in ExtensionsSettings.Extensions.Extensions_)
	        {
		        var extensionUpdateResult = new ExtensionMetaOperationResult
		        {
			        OperationResult = new OperationResult(ErrorCode.ExtensionUpdateErrorNotify),
			        Extension = extension,
		        };

		        result.UpdateResults.Add(extensionUpdateResult);
	        }

	        return result;
        }

        private Sollenix.UI.Model.ExtensionUI FindExtensionUi(string uid)
        {
	        // Any lookup exception, including First finding no match, is logged with the uid and
	        // rethrown by a bare throw, which keeps the original stack trace.
	        try
	        {
		        var extensionMeta = ExtensionsSettings.Extensions.Extensions_.First(it => it.Uid == uid);
		        return m_ClientExtensionService.Extensions.First(it => it.Name == extensionMeta.Uid);
	        }
	        catch (Exception)
	        {
		        Logger.Warn("Failed to find extension ui with name: {0}", uid);
		        throw;
	        }
        }
    }
}
