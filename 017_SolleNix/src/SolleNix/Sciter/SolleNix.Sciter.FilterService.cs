/*
 * Declares edits to filters and their rules: add-or-edit calls take the full Filter or FilterRules
 * object, while delete and clear take only FilterInfo or FilterRulesInfo. The update check returns
 * a FiltersList.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IFilterService
	{
		OperationResult AddOrEditFilter(Filter obj);

		OperationResult DeleteFilter(FilterInfo obj);

		OperationResult ClearFilter(FilterInfo obj);

		OperationResult AddOrEditFilterRules(FilterRules obj);

		OperationResult DeleteFilterRules(FilterRulesInfo obj);

		FiltersList CheckForFilterUpdates(EmptyValue obj);
	}
}
