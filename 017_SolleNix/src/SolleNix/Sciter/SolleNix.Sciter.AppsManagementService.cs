/*
 * Declares per-application filtering management. It covers listing applications and setting
 * filtering, filter-all and route-all status, each through its own request type. It also covers
 * resetting every app (given an ApplicationFilteringStatus) or a single app, adding or removing an
 * app named by a StringValue, and a BoolValue flag for unknown apps. Every call except the listing
 * returns an OperationResult.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IAppsManagementService
	{
		GetApplicationsResponse GetApplications(EmptyValue obj);

		OperationResult SetFilteringStatus(SetFilteringStatusRequest obj);

		OperationResult SetFilterAllStatus(SetFilterAllStatusRequest obj);

		OperationResult SetRouteAllStatus(SetRouteAllStatusRequest obj);

		OperationResult ResetAllToDefaults(ApplicationFilteringStatus obj);

		OperationResult ResetAppToDefaults(StringValue obj);

		OperationResult AddApplication(StringValue obj);

		OperationResult RemoveApplication(StringValue obj);

		OperationResult SetFilterUnknownApps(BoolValue obj);
	}
}
