/*
 * Declares extension management: getting and setting settings, and adding or editing through a
 * request object. Delete, reinstall and storage opening are each keyed by a StringValue, alongside
 * a bulk update call. Metadata parsing and content fetching both return
 * ExtensionMetaOperationResult. A query returning the Extensions affected by a reset is declared
 * next to ResetToDefaults.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IExtensionsSettingsService
	{
		ExtensionsSettings GetExtensionsSettings(EmptyValue obj);

		OperationResult SetExtensionsSettings(ExtensionsSettings obj);

		OperationResult AddOrEditExtension(AddOrEditExtensionRequest obj);

		OperationResult DeleteExtension(StringValue obj);

		ExtensionsUpdateResult UpdateExtensions(EmptyValue obj);

		ExtensionMetaOperationResult ParseExtensionMeta(StringValue obj);

		OperationResult OpenGmStorage(StringValue obj);

		Extensions GetExtensionsAffectedByResettingToDefault(EmptyValue obj);

		OperationResult ResetToDefaults(EmptyValue obj);

		OperationResult ReinstallExtension(StringValue obj);

		ExtensionMetaOperationResult GetExtensionContent(StringValue obj);
	}
}
