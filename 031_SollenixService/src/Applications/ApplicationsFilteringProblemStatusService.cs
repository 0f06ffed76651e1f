/*
 * Builds an application's filtering problem status from the known application lists.
 * GetDefaultFilteringProblemStatus calls GetProblem twice with the application's path, once for
 * the routing problem list and once for the filtering problem list, and each result comes from the
 * lists service's issue URL lookup.
 */
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Models;

namespace Sollenix.Service.Applications
{
    using Application = Sollenix.Global.Model.Protobuf.Application;
    using ApplicationFilteringProblemStatus = Sollenix.Global.Model.Protobuf.ApplicationFilteringProblemStatus;
    using ProblemInfo = Sollenix.Global.Model.Protobuf.ProblemInfo;
    public class ApplicationsFilteringProblemStatusService : IApplicationsFilteringProblemStatusService
    {
        private readonly IApplicationsListsService _applicationsListsService;

        public ApplicationsFilteringProblemStatusService(IApplicationsListsService applicationsListsService)
        {
            _applicationsListsService = applicationsListsService;
        }

        public ApplicationFilteringProblemStatus GetDefaultFilteringProblemStatus(Application applicationDto)
        {
            var routeProblem = GetProblem(applicationDto.Path, KnownApplicationType.RouteProblem);
            var filterProblem = GetProblem(applicationDto.Path, KnownApplicationType.FilterProblem);

            return new ApplicationFilteringProblemStatus
            {
                RouteProblem = routeProblem,
                FilterProblem = filterProblem
            };
        }

        private ProblemInfo GetProblem(string filePath, KnownApplicationType applicationType)
        {
            var problemUrl = _applicationsListsService.GetKnownAppPublicIssueUrl(filePath, applicationType);

            // A null URL means the path matched no known application of this type, so that problem
            // stays unset in the status.
            if (problemUrl == null)
            {
                return null;
            }

            var problemInfo = new ProblemInfo();

            // An empty URL means the application is listed but has no issue link, so a ProblemInfo
            // is still returned, only without IssueUrl.
            if (!string.IsNullOrEmpty(problemUrl)) 
            {
                problemInfo.IssueUrl = problemUrl;
            }

            return problemInfo;
        }
    }
}
