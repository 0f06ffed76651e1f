/*
 * Declares opening the filtering log and exporting or importing logs, with a StringValue argument
 * for each transfer.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IFilteringLogService
	{
		OperationResult OpenFilteringLog(EmptyValue obj);

		OperationResult ExportLogs(StringValue obj);

		OperationResult ImportLogs(StringValue obj);
	}
}
