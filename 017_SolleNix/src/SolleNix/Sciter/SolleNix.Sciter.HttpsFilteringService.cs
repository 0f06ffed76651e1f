/*
 * Declares two parallel sets of domain exclusion operations, one for HTTPS and one for EV, plus
 * ComplementExclusions, which maps one Domains value to another. In each set, view-state queries,
 * additions, deletions and imports return a CommonDomainsResponseOperationResult. Export returns a
 * plain OperationResult, and the existence check takes a StringValue and answers with a BoolValue.
 * Additions and deletions share the CommonDomainsRequest type.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IHttpsFilteringService
	{
		CommonDomainsResponseOperationResult GetHttpsExclusionsViewState(GetDomainsViewStateRequest obj);

		CommonDomainsResponseOperationResult AddHttpsExclusions(CommonDomainsRequest obj);

		CommonDomainsResponseOperationResult DeleteHttpsExclusions(CommonDomainsRequest obj);

		OperationResult ExportHttpsExclusions(StringValue obj);

		CommonDomainsResponseOperationResult ImportHttpsExclusions(StringValue obj);

		BoolValue IsHttpsExclusionExists(StringValue obj);

		CommonDomainsResponseOperationResult GetEvExclusionsViewState(GetDomainsViewStateRequest obj);

		CommonDomainsResponseOperationResult AddEvExclusions(CommonDomainsRequest obj);

		CommonDomainsResponseOperationResult DeleteEvExclusions(CommonDomainsRequest obj);

		OperationResult ExportEvExclusions(StringValue obj);

		CommonDomainsResponseOperationResult ImportEvExclusions(StringValue obj);

		BoolValue IsEvExclusionExists(StringValue obj);

		Domains ComplementExclusions(Domains obj);
	}
}
