/*
 * Declares sending Feedback to support and fetching a report-site URL as a StringValue.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface ISupportService
	{
		EmptyValue ContactToSupport(Feedback obj);

		StringValue GetReportSiteUrl(EmptyValue obj);
	}
}
