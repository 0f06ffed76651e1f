/*
 * Declares import and export of user filter rules, each taking a StringValue argument.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IAdblockingFilterService
	{
		FilterRulesOperationResult ImportUserRules(StringValue obj);

		OperationResult ExportUserRules(StringValue obj);
	}
}
