/*
 * Declares reading BrowserAssistantSettings, toggling legacy assistant status with a BoolValue,
 * and installing the assistant; both actions return EmptyValue rather than an OperationResult.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IBrowserAssistantSettingsService
	{
		BrowserAssistantSettings GetBrowserAssistantSettings(EmptyValue obj);

		EmptyValue SetLegacyAssistantStatus(BoolValue obj);

		EmptyValue InstallBrowserAssistant(EmptyValue obj);
	}
}
