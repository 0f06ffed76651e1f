/*
 * Declares window-level operations: initialization, window close, whole-settings retrieval,
 * settings import from a StringValue or from a URL, export, reset, log export and exception
 * handling. Import and reset return an EntireSettingsOperationResult, while the exports return an
 * OperationResult. HandleException takes an Exception rather than a wrapper value.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IInternalService
	{
		EmptyValue Initialize(EmptyValue obj);

		EmptyValue OnCloseWindow(EmptyValue obj);

		EntireSettings GetEntireSettings(EmptyValue obj);

		EntireSettingsOperationResult ImportSettings(StringValue obj);

		EntireSettingsOperationResult ImportSettingsFromUrl(StringValue obj);

		OperationResult ExportSettings(StringValue obj);

		EntireSettingsOperationResult ResetSettingsToDefaults(EmptyValue obj);

		OperationResult ExportLogs(StringValue obj);

		EmptyValue HandleException(Exception obj);
	}
}
