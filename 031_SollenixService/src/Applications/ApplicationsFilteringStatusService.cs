/*
 * Decides an application's filtering status: whether its traffic is routed, filtered and
 * HTTPS-filtered. GetFilteringStatus first looks in the network settings for a legacy
 * FilteredApplication entry that matches the app's executable. If one matches, the status is
 * derived from that entry and the entry is removed from the settings, so each entry is consumed
 * once. Otherwise, and always in GetDefaultFilteringStatus, the status starts from the known-app
 * list or the unknown-app setting and is then narrowed by the app's default problem status, so a
 * route or filter problem switches the matching flag off.
 */
using System;
using System.Linq;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using ProcessMeta = SolleNix.Utils.Windows.ProcessMeta;
using SolleNix.Utils.Workaround;
using ProcessMetaHelper = SolleNix.Utils.Windows.ProcessMetaHelper;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Settings;
using StringUtils = SolleNix.Utils.Base.Utils.StringUtils;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Service.Applications
{
    using Application = Sollenix.Global.Model.Protobuf.Application;
    public class ApplicationsFilteringStatusService : IApplicationsFilteringStatusService
    {
        #region Private fields

        /// <summary>
        /// Shared template for known HTTPS-filtered apps with every flag on; callers must clone it,
        /// because the problem step mutates the status object it is given.
        /// </summary>
        private static readonly ApplicationFilteringStatus DefaultExceptionAppFilteringStatus = new ApplicationFilteringStatus
        {
            RouteTraffic = true,
            FilterTraffic = true,
            FilterHttps = true
        };

        private readonly IApplicationsListsService appsService;
        private readonly INetworkConfigurationService networkConfigurationService;
        private readonly IApplicationsFilteringProblemStatusService applicationsFilteringProblemStatusService;
        private readonly IPreferencesService preferencesService;
        private readonly IAppManagementSettingsService appManagementSettingsService;

        #endregion

        #region Constructor

        public ApplicationsFilteringStatusService(
            IApplicationsListsService applicationsListsService,
            INetworkConfigurationService networkConfigurationService,
            IApplicationsFilteringProblemStatusService applicationsFilteringProblemStatusService,
            IPreferencesService preferencesService,
            IAppManagementSettingsService appManagementSettingsService)
        {
            this.appsService = applicationsListsService;
            this.networkConfigurationService = networkConfigurationService;
            this.applicationsFilteringProblemStatusService = applicationsFilteringProblemStatusService;
            this.preferencesService = preferencesService;
            this.appManagementSettingsService = appManagementSettingsService;
        }

        #endregion
        
        #region Public methods

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public ApplicationFilteringStatus GetFilteringStatus(Application applicationDto)
        {
            if (TryGetFilteredApplication(applicationDto, out var filteredApplication))
            {
                var filteringStatus = GetFilteringStatusFromFilteredApplication(filteredApplication);

                Logger.Verbose("Returning filtered application status. App name: {0}, status {1}", filteredApplication?.Name,
                    filteringStatus);

                // The matched entry is removed after its status is read, so that entry cannot
                // match this or any other app again.
                DeleteFilteredApplicationFromSettings(filteredApplication);

                return filteringStatus;
            }
            
            var defaultStatus = GetDefaultFilteringStatus(applicationDto);

            return defaultStatus;
        }

        private void DeleteFilteredApplicationFromSettings(FilteredApplication filteredApp)
        {
            networkConfigurationService.NetworkSettings.FilteredApplications.Remove(filteredApp);
        }
        
        [System.Obsolete("Need only for migration form 7.0 apps")]
        [TempWorkaround("Need only for migration form 7.0 apps")]
        private bool TryGetFilteredApplication(Application applicationDto, out FilteredApplication filteredApp)
        {
            var appPath = applicationDto.Path;
            filteredApp = GetFilteredApplication(appPath);

            return filteredApp != null;
        }

        [System.Obsolete("Need only for migration form 7.0 apps")]
        [TempWorkaround("Need only for migration form 7.0 apps")]
        private FilteredApplication GetFilteredApplication(string appPath)
        {
            try
            {
                // Returns null rather than throwing for an empty path, missing process metadata, a
                // null list, no match, or any failure during the search; the first matching entry
                // in list order wins.
                if (string.IsNullOrEmpty(appPath))
                {
                    return null;
                }

                var processMeta = ProcessUtils.GetProcessMeta(appPath);
                if (processMeta == null)
                {
                    return null;
                }

                var filteredApplications = this.networkConfigurationService.NetworkSettings.FilteredApplications;
                if (filteredApplications == null)
                {
                    return null;
                }

                foreach (var filteredApplication in filteredApplications)
                {
                    if (ApplicationMatchesProcessMeta(filteredApplication, processMeta))
                    {
                        return filteredApplication;
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Failed to get tmp filtered application for {0}", appPath);
                return null;
            }
        }

        [System.Obsolete("Need only for migration form 7.0 apps")]
        [TempWorkaround("Need only for migration form 7.0 apps")]
        private static bool ApplicationMatchesProcessMeta(FilteredApplication filteredApplication, ProcessMeta processMeta)
        {
            // First test: the executable name must appear, ignoring case, in the entry's absolute
            // path or at the end of one of its executable names; the != true comparison treats a
            // null ExecutableNames list as no match.
            if (!StringUtils.ContainsIgnoreCase(filteredApplication.AbsolutePath, processMeta.Executable) &&
                filteredApplication.ExecutableNames?.Any(executableName => StringUtils.EndsWithIgnoreCase(executableName, processMeta.Executable)) != true)
            {
                return false;
            }

            // The file description and the path must then also match, using the helper's checks
            // with the flags as passed; failing any one test rejects the entry.
            if (!ProcessMetaHelper.IsAppProcessMetaDescriptionMatch(processMeta, filteredApplication.FileDescription, true))
            {
                return false;
            }

            if (!ProcessMetaHelper.IsAppProcessMetaPathMatch(processMeta, filteredApplication.AbsolutePath, false))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public ApplicationFilteringStatus GetDefaultFilteringStatus(Application applicationDto)
        {
            ApplicationFilteringStatus defaultFilteringStatus;
            
            // Known HTTPS-filtered apps start from a clone of the all-on template; any other app
            // starts with HTTPS filtering off and both routing and filtering taken from
            // FilterUnknownAppsByDefault.
            if (appsService.IsKnownApp(applicationDto.Path, KnownApplicationType.FilterHttps))
            {
                defaultFilteringStatus = DefaultExceptionAppFilteringStatus.Clone();
            }
            else
            {
                defaultFilteringStatus = new ApplicationFilteringStatus
                {
                    FilterHttps = false,
                    RouteTraffic = appManagementSettingsService.AppManagementSettings.FilterUnknownAppsByDefault,
                    FilterTraffic = appManagementSettingsService.AppManagementSettings.FilterUnknownAppsByDefault,
                };
            }

            // The app's default problem status is then applied on top of either starting point.
            var applicationFilteringProblemStatus = applicationsFilteringProblemStatusService.GetDefaultFilteringProblemStatus(applicationDto);
            
            defaultFilteringStatus = UpdateFilteringStatusByProblems(defaultFilteringStatus, applicationFilteringProblemStatus);
            
            return defaultFilteringStatus;
        }

        private ApplicationFilteringStatus UpdateFilteringStatusByProblems(ApplicationFilteringStatus filteringStatus, ApplicationFilteringProblemStatus applicationFilteringProblemStatus)
        {
            // Filtering depends on routing: a route problem clears RouteTraffic, which then clears
            // FilterTraffic as well. Example: all flags on with RouteProblem set gives Route off
            // and Filter off; with only FilterProblem set it gives Route on and Filter off.
            // FilterHttps is left as it was.
            filteringStatus.RouteTraffic = filteringStatus.RouteTraffic && applicationFilteringProblemStatus.RouteProblem == null;
            filteringStatus.FilterTraffic = filteringStatus.RouteTraffic && filteringStatus.FilterTraffic && applicationFilteringProblemStatus.FilterProblem == null;
            
            return filteringStatus;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        [TempWorkaround("Need only for migration form 7.0 apps")]
        [System.Obsolete("Need only for migration form 7.0 apps")]
        public ApplicationFilteringStatus GetFilteringStatusFromFilteredApplication(FilteredApplication filteredApplication)
        {
            // A disabled entry keeps routing on but turns filtering and HTTPS filtering off; an
            // enabled entry filters traffic and filters HTTPS only if its own FilterHttps is set.
            // No problem status is applied on this path.
            var filteringStatus = new ApplicationFilteringStatus
            {
                FilterHttps = filteredApplication.IsEnabled && filteredApplication.FilterHttps,
                RouteTraffic = true,
                FilterTraffic = filteredApplication.IsEnabled
            };

            return filteringStatus;
        }

        #endregion
    }
}
