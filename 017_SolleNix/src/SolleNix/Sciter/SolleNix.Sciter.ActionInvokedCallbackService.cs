/*
 * Declares three notification hooks, each taking and returning an EmptyValue, for reset-settings
 * and log-export actions.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IActionInvokedCallbackService
	{
		EmptyValue OnResetSettingsToDefaultInvoked(EmptyValue obj);

		EmptyValue OnResetSettingsToDefaultCompleted(EmptyValue obj);

		EmptyValue OnExportLogsInvoked(EmptyValue obj);
	}
}
