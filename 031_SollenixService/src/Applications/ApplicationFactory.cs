/*
 * Creates or revives Application records for an executable path and registers them. AddApplication
 * rejects an empty path, then under a lock calls CreateApplication, saves the result through the
 * management service and asks the state service to monitor its path. CreateApplication looks the
 * normalized path up in the stored applications. An unknown path goes to CreateNewApplication,
 * which builds the record from the installed Windows application, its file version, a category and
 * filtering statuses. A known path is reused and, if the user had removed it, restored with
 * default statuses. App metadata is refreshed on both paths before the record is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Common;
using SolleNix.Utils.Windows.Models;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Utils.ApplicationMeta;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Service.Applications.ApplicationsMonitoring;
using Sollenix.Service.Helper;
using Sollenix.Service.Statistic;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Service.Applications
{
    using Application = Sollenix.Global.Model.Protobuf.Application;
    public class ApplicationFactory : IApplicationFactory
    {
        private readonly IApplicationMetaService applicationMetaService;
        private readonly IApplicationsStateService applicationsStateService;
        private readonly IMapper<InstalledApplication, Application> appMapper;
        private readonly IApplicationsFilteringStatusService filteringStatusService;
        private readonly IApplicationsFilteringProblemStatusService filteringProblemStatusService;
        private readonly IApplicationsManagementService applicationsManagementService;
        private readonly IApplicationsListsService applicationsListsService;
        private readonly IWindowsManagementService windowsManagementService;

        // Will synchronize CreateApplication() and DeleteApplication() methods execution
        private readonly object lockerCreateDeleteApp = new object();
        
        public ApplicationFactory(
            IApplicationsFilteringStatusService applicationsFilteringStatusService,
            IApplicationsFilteringProblemStatusService applicationsFilteringProblemStatusService,
            IWindowsManagementService windowsManagementService,
            IApplicationMetaService applicationMetaService,
            IApplicationsStateService applicationsStateService,
            IApplicationsManagementService applicationsManagementService,
            IApplicationsListsService applicationsListsService,
            IMapper<InstalledApplication, Application> appMapper)
        {
            this.filteringStatusService = applicationsFilteringStatusService;
            this.filteringProblemStatusService = applicationsFilteringProblemStatusService;
            this.windowsManagementService = windowsManagementService;
            this.applicationMetaService = applicationMetaService;
            this.applicationsStateService = applicationsStateService;
            this.applicationsManagementService = applicationsManagementService;
            this.applicationsListsService = applicationsListsService;
            this.appMapper = appMapper;
        }

        /// <inheritdoc/> 
        public Application AddApplication(string appPath, bool isUserAdded)
        {
            // A null or empty path yields null without taking the lock or calling any service, so
            // CreateApplication never receives null from this route.
            if (string.IsNullOrEmpty(appPath))
            {
                Logger.Verbose("Invalid app path.");
                return null;
            }

            // The lock is held across lookup, creation, saving and monitoring registration, so two
            // concurrent adds of the same new path on this factory cannot both miss the lookup and
            // create two records with different Uids.
            lock (lockerCreateDeleteApp)
            {
                var app = CreateApplication(appPath, isUserAdded);
                // Null means there is neither a stored record nor an installed Windows application
                // for the path; nothing is saved then.
                if (app == null)
                {
                    return null;
                }

                Logger.Verbose("App {0} successfully added.", app.ToPrettyString());
                // The record is saved even when it already existed, so the stored copy picks up
                // any revival or metadata refresh done by CreateApplication.
                applicationsManagementService.SaveApplication(app, false);
                // Registration uses the record's own path rather than the caller's string.
                this.applicationsStateService.AddApplicationToMonitoringIfNeeded(app.Path);

                return app;
            }
        }

        /// <inheritdoc />
        public Application CreateApplication(string appPath, bool isUserAdded)
        {
            // Forward slashes become backslashes before lookup, e.g. "C:/Tools/a.exe" becomes
            // "C:\Tools\a.exe", so both spellings reach the same stored record; appPath must not
            // be null here.
            appPath = appPath.Replace('/', '\\');

            var app = applicationsManagementService.GetApplication(appPath);
            if (app == null)
            {
                return CreateNewApplication(appPath, isUserAdded);
            }

            // Both defaults are computed for every existing record but are applied only in the
            // revival branch below.
            var defaultFilteringStatus = filteringStatusService.GetDefaultFilteringStatus(app);
            var defaultFilteringProblemStatus = filteringProblemStatusService.GetDefaultFilteringProblemStatus(app);

            // A record the user removed is revived rather than duplicated: the flag is cleared,
            // and filtering status, problem status and trusted certificate aliases return to their
            // defaults, discarding the user's earlier choices.
            if (app.UserRemoved)
            {
                app.UserRemoved = false;
                app.FilteringStatus = defaultFilteringStatus;
                app.FilteringProblemStatus = defaultFilteringProblemStatus;
                this.UpdateTrustedRootCertificateAliases(app);
            }

            // Metadata is refreshed for every existing record, whether or not it was revived.
            this.applicationMetaService.UpdateAppMeta(app);
            Logger.Info("App {0} already exists", appPath);
            return app;
        }

        /// <summary>
        /// Creates a new app.
        /// </summary>
        /// <param name="appPath">app path</param>
        /// <param name="isUserAdded">Is it added by user manually</param>
        /// <returns>application object</returns>
        private Application CreateNewApplication(string appPath, bool isUserAdded)
        {
            // Without an installed Windows application for the path there is nothing to map, so
            // null propagates up to AddApplication.
            var installedApplication = this.windowsManagementService.GetInstalledApplication(appPath);
            if (installedApplication == null)
            {
                Logger.Verbose("Failed to create app object from installed (win) app {0}", appPath);
                return null;
            }

            // The version is read from the installed application's file metadata and can be an
            // empty string when none is found.
            var version = ApplicationVersionHelper.GetVersionFromFileMeta(installedApplication.Path);
            var category = GetApplicationCategory(installedApplication.Path, isUserAdded);
            var app = appMapper.Map(installedApplication);
            // GetFilteringStatus may take the status from a matching legacy filtered-application
            // entry and then removes that entry from the network settings, so this call has a side
            // effect; with no match it falls back to the default status.
            var filteringStatus = filteringStatusService.GetFilteringStatus(app);
            var filteringProblemStatus = filteringProblemStatusService.GetDefaultFilteringProblemStatus(app);
            
            // Each new record gets a new identifier; the management service later finds records by
            // comparing this Uid ignoring case.
            app.Uid = GuidUtils.GetGuidWithoutHyphens();
            app.Removed = false;
            app.Version = version;
            app.Description = "";
            app.Category = category;
            app.FilteringStatus = filteringStatus;
            app.FilteringProblemStatus = filteringProblemStatus;
            
            this.UpdateTrustedRootCertificateAliases(app);
            this.applicationMetaService.UpdateAppMeta(app);
            
            return app;
        }
        
        /// <summary>
        /// Replaces rather than appends: the list is cleared first, so calling this again on a
        /// revived record leaves only the currently known aliases, possibly none.
        /// </summary>
        private void UpdateTrustedRootCertificateAliases(Application app)
        {
            // Get predefined trusted certificate aliases for this app
            var trustedRootCertificateAliases = this.applicationsListsService.GetKnownAppTrustedRootCertificateAliases(app.Path);
            
            // Save this info to the app object
            app.TrustedRootCertificateAliases.Clear();
            app.TrustedRootCertificateAliases.AddRange(trustedRootCertificateAliases);
        }
        
        /// <summary>
        /// Checks run in a fixed priority: user-added wins over everything, then a system path,
        /// then a browser, then Other; e.g. a browser executable added manually by the user becomes
        /// ManuallyAdded, not Browser.
        /// </summary>
        private ApplicationCategory GetApplicationCategory(string appPath, bool isUserAdded)
        {
            if (isUserAdded)
            {
                return ApplicationCategory.ManuallyAdded;
            }

            if (StatisticsHelper.IsSystemApplicationPath(appPath))
            {
                return ApplicationCategory.System;
            }

            if (IsBrowserApplication(appPath))
            {
                return ApplicationCategory.Browser;
            }

            return ApplicationCategory.Other;
        }

        /// <summary>
        /// Compares the whole path with each detected Windows browser's path, ignoring case; the
        /// known-browser list is consulted only when none matches.
        /// </summary>
        private bool IsBrowserApplication(string appPath)
        {
            var winBrowser = windowsManagementService.Browsers.Select(b => b.Path).Contains(appPath, StringComparer.InvariantCultureIgnoreCase);
            if (winBrowser)
            {
                return true;
            }
            
            return applicationsListsService.IsKnownBrowser(appPath);
        }
    }
}
