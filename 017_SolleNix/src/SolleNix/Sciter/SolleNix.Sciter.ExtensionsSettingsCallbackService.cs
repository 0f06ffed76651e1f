/*
 * Declares hooks for updated ExtensionsSettings and for a changed Extensions collection.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IExtensionsSettingsCallbackService
	{
		EmptyValue OnExtensionsSettingsUpdated(ExtensionsSettings obj);

		EmptyValue OnExtensionsUpdated(Extensions obj);
	}
}
