/*
 * Declares hooks for updated ApplicationSettings and for settings delivered through an import URL.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IApplicationSettingsCallbackService
	{
		EmptyValue OnApplicationSettingsUpdated(ApplicationSettings obj);

		EmptyValue OnImportSettingsUrlClicked(SettingsFromImportUrl obj);
	}
}
