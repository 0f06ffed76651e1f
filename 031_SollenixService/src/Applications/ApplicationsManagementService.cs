/*
 * Keeps the stored list of applications and changes their filtering state. Records are loaded
 * lazily from the preferences service into a path-keyed cache, and every save drops the cache so
 * the next read reloads it. Queries work on a copy of the cached values, skip records marked
 * Removed and narrow them with a predicate. Setters find records by Uid or path, change flags,
 * save through the preferences service and publish a ServiceApplicationsChangedMessage to clients.
 * One static lock, shared by all instances, guards the cache and the update methods; C# locks are
 * reentrant, so the nested locking between these methods does not block the same thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc.Events;
using Sollenix.Commons;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Ipc.Events;
using Sollenix.Service.Database;
using Sollenix.Service.Statistic;
using Logger = SolleNix.Utils.Base.Logging.Logger;
using StringUtils = SolleNix.Utils.Base.Utils.StringUtils;

namespace Sollenix.Service.Applications
{
    using Application = Sollenix.Global.Model.Protobuf.Application;
    public class ApplicationsManagementService : IApplicationsManagementService
    {
        #region Private fields
        private static readonly object lockerApplicationsManagementService = new object();
        
        private readonly IApplicationsFilteringStatusService filteringStatusApplicationService;
        private readonly IApplicationsFilteringProblemStatusService applicationsFilteringProblemStatusService;
        private readonly ICommunicationService communicationService;
        private readonly IPreferencesService preferencesService;
        /// <summary>
        /// Cache keyed by path ignoring case; null means not loaded yet or dropped by a save.
        /// </summary>
        private Dictionary<string, Application> applications;
        
        #endregion

        #region Constructor

        public ApplicationsManagementService(
            IPreferencesService preferencesService,
            IApplicationsFilteringStatusService applicationsFilteringStatusService,
            IApplicationsFilteringProblemStatusService applicationsFilteringProblemStatusService,
            ICommunicationService communicationService)
        {
            this.preferencesService = preferencesService;
            this.filteringStatusApplicationService = applicationsFilteringStatusService;
            this.applicationsFilteringProblemStatusService = applicationsFilteringProblemStatusService;
            this.communicationService = communicationService;
        }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public List<Application> Applications
        {
            // Returns a new list on each call, so callers can keep enumerating it while later
            // saves drop the cache; the Application objects in it are the same ones the cache
            // holds.
            get
            {
                lock (lockerApplicationsManagementService)
                {
                    CheckApplicationsFetched();
                    return this.applications.Values.ToList();
                }
            }
        }

        private void CheckApplicationsFetched()
        {
            // Already fetched
            if (this.applications != null)
            {
                return;
            }

            var appsList = preferencesService.GetApplications();

            // Keys ignore case, so "C:\App.exe" and "c:\app.exe" are one entry; records with an
            // empty path are skipped, and for a duplicate path only the first record in stored
            // order is kept.
            var newApplications = new Dictionary<string, Application>(StringComparer.OrdinalIgnoreCase);

            foreach (var application in appsList)
            {
                if (string.IsNullOrEmpty(application.Path))
                {
                    Logger.Verbose("Application with empty path: {0}", application.Name);
                    continue;
                }

                if (newApplications.ContainsKey(application.Path))
                {
                    Logger.Verbose("Duplicated application path {0}", application.Name);
                    continue;
                }

                newApplications.Add(application.Path, application);
            }

            this.applications = newApplications;
        }

        /// <inheritdoc />
        public List<Application> GetRoutedApplications()
        {
            return GetAppsByPredicate(application => application.FilteringStatus.RouteTraffic).ToList();
        }

        /// <inheritdoc />
        public List<Application> GetNotFilteredApplications()
        {
            // Not filtered means routed with filtering off; apps that are not routed at all are
            // excluded.
            return GetAppsByPredicate(app => app.FilteringStatus.RouteTraffic && !app.FilteringStatus.FilterTraffic).ToList();
        }

        /// <inheritdoc/>
        public List<Application> GetNotRoutedApplications()
        {
            return GetAppsByPredicate(app => !app.FilteringStatus.RouteTraffic).ToList();
        }

        /// <inheritdoc />
        public List<Application> GetHttpsFilteredApplications()
        {
            return GetAppsByPredicate(app => IsHttpsFilteringEnabled(app.FilteringStatus)).ToList();
        }

        /// <inheritdoc />
        public List<Application> GetTrustedRootCertificateAliasesApplications()
        {
            return GetAppsByPredicate(app => app.TrustedRootCertificateAliases != null && app.TrustedRootCertificateAliases.Count > 0).ToList();
        }
        
        /// <inheritdoc />
        public void SetFilteringStatus(string appUid, ApplicationFilteringStatus filteringStatus)
        {
            lock (lockerApplicationsManagementService)
            {
                // The Uid match ignores case; an unknown Uid only logs a warning and changes
                // nothing.
                var application = GetApplicationByUid(appUid);
                if (application == null)
                {
                    Logger.Warn("Unable to find and update filter-status for app with uid {0}", appUid);
                    return;
                }

                application.FilteringStatus = filteringStatus;
                SaveApplication(application, false);
            }
        }

        /// <inheritdoc/>
        public List<Application> GetApplications()
        {
            // Besides the Removed records every query here excludes, this one also hides records
            // the user removed.
            return GetAppsByPredicate(app => !app.UserRemoved).ToList();
        }

        /// <inheritdoc />
        public void SetFilterAllStatus(bool filterTraffic, bool ignoreFilterProblem)
        {
            lock (lockerApplicationsManagementService)
            {
                // We can't enable filtering if there is a corresponding problem:
                // some apps don't work properly while they're filtered.
                foreach (var application in GetExistingApplications())
                {
                    var defaultFilteringProblemStatus = this.applicationsFilteringProblemStatusService.GetDefaultFilteringProblemStatus(application);
                    // Turning filtering off always applies; turning it on skips apps whose default
                    // problem status reports a filter problem, unless ignoreFilterProblem is set.
                    // Example: filterTraffic true, ignoreFilterProblem false, and an app with a
                    // FilterProblem keeps its current value.
                    if (!filterTraffic || ignoreFilterProblem || defaultFilteringProblemStatus.FilterProblem == null)
                    {
                        application.FilteringStatus.FilterTraffic = filterTraffic;
                        // Each changed app is saved on its own, so each save publishes a change
                        // message and drops the cache; the loop keeps working because it walks the
                        // copy made by Applications.
                        SaveApplication(application, false);
                    }
                }
            }
        }

        /// <inheritdoc />
        public void SetRouteAllStatus(bool routeTraffic, bool ignoreRouteProblem)
        {
            lock (lockerApplicationsManagementService)
            {
                // We can't enable routing if there is a corresponding problem:
                // some app won't work properly while it's routed.
                foreach (var application in GetExistingApplications())
                {
                    var defaultFilteringProblemStatus = this.applicationsFilteringProblemStatusService.GetDefaultFilteringProblemStatus(application);
                    // Same rule for routing: switching on is skipped for apps with a route problem
                    // unless ignoreRouteProblem is set. Only RouteTraffic changes, so an app
                    // routed off keeps its FilterTraffic value.
                    if (!routeTraffic || ignoreRouteProblem || defaultFilteringProblemStatus.RouteProblem == null)
                    {
                        application.FilteringStatus.RouteTraffic = routeTraffic;
                        SaveApplication(application, false);
                    }
                }
            }
        }

        /// <inheritdoc />
        public void ResetAppToDefaults(string appUid)
        {
            // The lookup searches every record, including those marked Removed.
            var app = GetApplicationByUid(appUid);
            if (app == null)
            {
                Logger.Warn("Unable to reset app with uid {0}. App is not found", appUid);
                return;
            }

            // Null options means every flag goes back to its default; the change message is
            // published even when nothing changed.
            ResetAppFilteringStatus(app, null);
            NotifyClientAboutResetWhenAppsHaveBeenUpdated();
        }

        /// <inheritdoc />
        public void ResetAllToDefaults(ApplicationFilteringStatus resetOptions)
        {
            Logger.InfoBeforeCall(null, "App Management (Service)", "Web request: reset management manage");
            // Each app is reset without publishing, and a single message follows the loop.
            foreach (var app in GetExistingApplications())
            {
                ResetAppFilteringStatus(app, resetOptions);
            }
            NotifyClientAboutResetWhenAppsHaveBeenUpdated();
            Logger.InfoAfterCall(null, "App Management (Service)", "Web request: reset management manage");
        }

        /// <inheritdoc />
        public void RemoveApplication(string appUid)
        {
            lock (lockerApplicationsManagementService)
            {
                var application = GetApplicationByUid(appUid);
                if (application == null)
                {
                    Logger.Info("Unable to remove app with uid {0}. App is not found", appUid);
                    return;
                }

                // Removal is soft: the record stays stored with UserRemoved set and routing off;
                // the method returns early only when both already hold.
                if (application.UserRemoved && !application.FilteringStatus.RouteTraffic)
                {
                    Logger.Info("App {0} is already removed", application.Name);
                    return;
                }

                application.UserRemoved = true;
                application.FilteringStatus.RouteTraffic = false;
                SaveApplication(application, false);
            }
        }

        /// <inheritdoc />
        public Application GetApplication(string applicationPath)
        {
            lock (lockerApplicationsManagementService)
            {
                CheckApplicationsFetched();

                // Returns null for an unknown path; the match ignores case because of the
                // dictionary's comparer.
                this.applications.TryGetValue(applicationPath, out var application);

                return application;
            }
        }

        public void UpdateVersionIfChanged(string applicationPath)
        {
            lock (lockerApplicationsManagementService)
            {
                var application = GetApplication(applicationPath);
                UpdateApplicationVersionIfChanged(application);
            }
        }
        
        /// <inheritdoc />
        public bool UpdateRemovedStateIfChanged(string applicationPath)
        {
            lock (lockerApplicationsManagementService)
            {
                // When this developer setting is true, every app counts as present whatever
                // StatisticsHelper reports.
                var flag = DeveloperConfigUtils.GetConfigPropertyValue("treat-all-apps-as-existing", false);
                var appRemoved = StatisticsHelper.IsAppRemoved(applicationPath) && !flag;
                
                var application = GetApplication(applicationPath);
                // The record is saved, silently, only when the stored flag differs; the current
                // state is returned either way.
                if (application.Removed == appRemoved)
                {
                    return appRemoved;
                }

                application.Removed = appRemoved;
                SaveApplication(application, true);
                
                return appRemoved;
            }
        }

        private void UpdateApplicationVersionIfChanged(Application application)
        {
            lock (lockerApplicationsManagementService)
            {
                var originalVersion = application.Version;
                var newVersion = ApplicationVersionHelper.GetVersionFromFileMeta(application.Path);

                if (StringUtils.Equals(newVersion, originalVersion))
                {
                    Logger.Trace("Version of application is same {0}, {1}", application.Version, newVersion);
                    return;
                }

                application.Version = newVersion;
                SaveApplication(application, true);
            }
        }
        #endregion

        #region Helpers
        
         /// <inheritdoc/>
        public void SaveApplication(Application application, bool isSilent = true)
        {
            // Order matters: persist first, then drop the cache so the next read reloads the saved
            // record, then notify clients.
            preferencesService.SaveApplication(application, isSilent);
            this.ResetChacheAfterApplicationUpdated();
            this.NotifyClientAboutResetWhenAppsHaveBeenUpdated();
        }

        private void ResetChacheAfterApplicationUpdated()
        {
            lock (lockerApplicationsManagementService)
            {
                this.applications = null;
            }
        }

        private IEnumerable<Application> GetExistingApplications()
        {
            lock (lockerApplicationsManagementService)
            {
                // Where runs lazily over the list copied by Applications, so enumerating after the
                // lock is released does not touch the cache.
                return this.Applications.
                    Where(app => !app.Removed);
            }
        }

        private IEnumerable<Application> GetAppsByPredicate(Func<Application, bool> predicate)
        {
            return GetExistingApplications().
                Where(predicate);
        }

        private static bool IsHttpsFilteringEnabled(ApplicationFilteringStatus applicationFilteringStatus)
        {
            // HTTPS filtering counts as on only when routing, filtering and the HTTPS flag are all
            // set.
            return applicationFilteringStatus.FilterHttps && applicationFilteringStatus.FilterTraffic && applicationFilteringStatus.RouteTraffic;
        }

        private void NotifyClientAboutResetWhenAppsHaveBeenUpdated()
        {
            var message = new ServiceApplicationsChangedMessage();

            communicationService.Publish(message);
        }

        private Application GetApplicationByUid(string appUid)
        {
            lock (lockerApplicationsManagementService)
            {
                // Linear search through a fresh copy of all records; returns the first Uid match
                // ignoring case, or null.
                var application = this.Applications.Find(app => StringUtils.EqualsIgnoreCase(app.Uid, appUid));
                return application;
            }
        }

        private void ResetAppFilteringStatus(Application app, ApplicationFilteringStatus resetOptions)
        {
            lock (lockerApplicationsManagementService)
            {
                // The old status is cloned so the comparison is against a snapshot; when nothing
                // changed, neither a save nor a cache reset happens.
                var oldFilteringStatus = app.FilteringStatus.Clone();
                var newFilteringStatus = ApplyResetOptions(app, resetOptions);

                if (newFilteringStatus.Equals(oldFilteringStatus))
                {
                    Logger.Verbose("Filtering status not changed. Skipping update. App: {0}", app.Name);
                    return;
                }

                app.FilteringStatus = newFilteringStatus;
                Logger.Verbose("Updated filtering settings for app. name: {0}, status {1}", app.Name, app.FilteringStatus);

                // Saved through the preferences service directly rather than SaveApplication, so
                // no message is published here and callers publish once.
                preferencesService.SaveApplication(app, false);

                ResetChacheAfterApplicationUpdated();
            }
        }

        private ApplicationFilteringStatus ApplyResetOptions(Application app, ApplicationFilteringStatus resetOptions)
        {
            // Working on a clone leaves the app's current status untouched until the caller
            // assigns the result.
            var result = app.FilteringStatus.Clone();
            var defaultStatus = filteringStatusApplicationService.GetDefaultFilteringStatus(app);

            if (resetOptions == null)
            {
                result = defaultStatus;
                Logger.Verbose("Using default status. Current state for app {0}: {1}", app.Name, result);
                return result;
            }

            // Each flag set in resetOptions takes the default value for that field, and the others
            // keep their current value. Example: options with only Route set, current Route off,
            // Filter on and Https on, and default Route on, Filter on and Https off give Route on,
            // Filter on and Https on.
            if (resetOptions.RouteTraffic)
            {
                result.RouteTraffic = defaultStatus.RouteTraffic;
            }

            if (resetOptions.FilterTraffic)
            {
                result.FilterTraffic = defaultStatus.FilterTraffic;
            }

            if (resetOptions.FilterHttps)
            {
                result.FilterHttps = defaultStatus.FilterHttps;
            }

            Logger.Verbose("Applied reset options for app {0}: {1}", app.Name, result);

            return result;
        }
        #endregion
    }
}
