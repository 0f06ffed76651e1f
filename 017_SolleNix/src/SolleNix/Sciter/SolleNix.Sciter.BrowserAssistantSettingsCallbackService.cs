/*
 * Declares one hook receiving updated BrowserAssistantSettings.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IBrowserAssistantSettingsCallbackService
	{
		EmptyValue OnBrowserAssistantSettingsUpdated(BrowserAssistantSettings obj);
	}
}
