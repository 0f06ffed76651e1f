using System.Collections.Generic;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;

namespace Sollenix.Service.Upgrade.Migration
{
    using Application = Sollenix.Global.Model.Protobuf.Application;
    /// <summary>
    /// Migration that fills missing PublicIssueUrl values for apps with filtering problems
    /// based on known applications list. This fixes cases where app problems were created
    /// before PublicIssueUrl support was implemented.
    /// </summary>
    [MigrationConfig(35.0f, "MigrationPublicIssueUrlForApps", "8.0.5462.0")]
    public class MigrationPublicIssueUrlForApps : IMigration<SettingsConfiguration>
    {
        /// <summary>
        /// Based on the version formatter: release_number.build_number.0.0
        /// </summary>
        private const string MigrationVersion = "8.0.5462.0";

        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // This check also requires an application list in the current settings, even though
            // the updated list is preferred below.
            if (currentSettingsConfiguration == null || currentSettingsConfiguration.Applications == null)
            {
                Logger.Verbose("Current settings configuration is null, skipping migration");
                return;
            }

            // Get current applications from settings
            var currentApplications = updatedSettingsConfiguration.Applications ?? currentSettingsConfiguration.Applications;
            if (currentApplications == null)
            {
                Logger.Warn("No applications found in settings, skipping migration");
                return;
            }

            // Get known applications from settings
            var knownApplicationsLists = updatedSettingsConfiguration.ApplicationsLists;
            if (knownApplicationsLists == null)
            {
                Logger.Warn("No known applications lists found, skipping migration");
                return;
            }

            // Route and filter problems are looked up in separate known-app lists, so a URL is
            // taken only from the list that matches the problem kind.
            var routeApps = UpgradeHelper.GetKnownApplicationsList(knownApplicationsLists, ApplicationsListType.RoutingProblem);
            var filterApps = UpgradeHelper.GetKnownApplicationsList(knownApplicationsLists, ApplicationsListType.FilteringProblem);

            // Update applications with missing PublicIssueUrl
            foreach (var application in currentApplications)
            {
                UpdateApplicationPublicIssueUrl(application, routeApps, filterApps);
            }

            // Save updated applications back to settings
            updatedSettingsConfiguration.Applications = currentApplications;

            // The count covers every application processed, not only the ones that were updated.
            Logger.Info("Migration completed. Processed {0} applications for missing PublicIssueUrl", currentApplications.Count);
        }

        /// <summary>
        /// Updates PublicIssueUrl for a single application if it's missing
        /// </summary>
        /// <param name="application">Application to update</param>
        /// <param name="routeApps">Known applications with route problems</param>
        /// <param name="filterApps">Known applications with filter problems</param>
        private void UpdateApplicationPublicIssueUrl(Application application, List<KnownApplication> routeApps, List<KnownApplication> filterApps)
        {
            // Apps without a problem status are left unchanged.
            if (application.FilteringProblemStatus == null)
            {
                Logger.Verbose("Application {0} has no filtering problems, skipping", application.Path);
                return;
            }

            var wasUpdated = false;

            // Update route problem PublicIssueUrl
            if (application.FilteringProblemStatus.RouteProblem != null &&
                string.IsNullOrEmpty(application.FilteringProblemStatus.RouteProblem.IssueUrl))
            {
                var routeIssueUrl = GetPublicIssueUrlForApp(application.Path, routeApps);
                // If no known app matches, the URL stays empty and the app is not counted as
                // updated.
                if (!string.IsNullOrEmpty(routeIssueUrl))
                {
                    application.FilteringProblemStatus.RouteProblem.IssueUrl = routeIssueUrl;
                    wasUpdated = true;
                }
            }

            // Update filter problem PublicIssueUrl
            if (application.FilteringProblemStatus.FilterProblem != null &&
                string.IsNullOrEmpty(application.FilteringProblemStatus.FilterProblem.IssueUrl))
            {
                var filterIssueUrl = GetPublicIssueUrlForApp(application.Path, filterApps);
                if (!string.IsNullOrEmpty(filterIssueUrl))
                {
                    application.FilteringProblemStatus.FilterProblem.IssueUrl = filterIssueUrl;
                    wasUpdated = true;
                }
            }

            if (wasUpdated)
            {
                Logger.Info("Updated PublicIssueUrl for application: {0}", application.Path);
            }
        }

        /// <summary>
        /// Gets the PublicIssueUrl for an application by searching in the known applications list
        /// </summary>
        /// <param name="executablePath">Application executable path</param>
        /// <param name="knownApplications">List of known applications to search in</param>
        /// <returns>PublicIssueUrl if found, null otherwise</returns>
        private static string GetPublicIssueUrlForApp(string executablePath, List<KnownApplication> knownApplications)
        {
            // The match is made through the executable path, and null is returned when no known
            // app matches.
            return UpgradeHelper.FindKnownApplicationByExecutableName(executablePath, knownApplications)?.PublicIssueUrl;
        }
    }
}
