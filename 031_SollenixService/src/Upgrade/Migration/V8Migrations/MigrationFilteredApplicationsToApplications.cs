/*
 * Moves the pre-8 list of filtered applications in NetworkSettings into the 8.x protobuf
 * Applications list. For each filtered entry that has an absolute path, the path is looked up
 * among installed applications. If the lookup finds nothing, an InstalledApplication is built from
 * the filtered entry itself. The result is then turned into an Application through the factory,
 * with a filtering status taken from the status service. Entries that are disabled, or that do not
 * filter HTTPS, are also copied into the updated settings' FilteredApplications list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Common;
using SolleNix.Utils.Json;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Windows.Models;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Service.Applications;
using Sollenix.Service.Helper;
using ApplicationCategory = Sollenix.Global.Model.Protobuf.ApplicationCategory;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Service.Upgrade.Migration.V8Migrations
{
    using Application = Sollenix.Global.Model.Protobuf.Application;
    [MigrationConfig(23.3f, nameof(MigrationFilteredApplicationsToApplications), "8.0.0")]
    public class MigrationFilteredApplicationsToApplications : IMigration<SettingsConfiguration>
    {
        /// <summary>
        /// Used for the installed-application lookup by path and for the application Id in the
        /// fallback path.
        /// </summary>
        private readonly IWindowsManagementService _windowsManagementService;
        /// <summary>
        /// Creates the protobuf Application from an installed path.
        /// </summary>
        private readonly IApplicationFactory _applicationFactory;
        /// <summary>
        /// Gives each migrated Application the filtering status that matches its old filtered
        /// entry.
        /// </summary>
        private readonly IApplicationsFilteringStatusService _applicationsFilteringStatusService;

        // Hardcoded filtered app names used to derive descriptions during migration
        private readonly Dictionary<string, string> _appNameToDescriptionDictionary = new ()
            {
                { GlobalConstants.ForceProtectionAppName, GlobalConstants.ForceProtectionAppName },
            };

        /// <summary>
        /// All three services come in through the constructor, so the migration runner has to
        /// supply them.
        /// </summary>
        public MigrationFilteredApplicationsToApplications(
            IWindowsManagementService windowsManagementService,
            IApplicationFactory applicationFactory,
            IApplicationsFilteringStatusService applicationsFilteringStatusService)
        {
            _windowsManagementService = windowsManagementService;
            _applicationFactory = applicationFactory;
            _applicationsFilteringStatusService = applicationsFilteringStatusService;
        }

        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            Logger.InfoBeforeCall(methodName: null, MigrationNames.MigrationFilteredApplicationsToApplications, MigrationVersions.V800_5545_0);

            // Data is read from the current settings; everything that is written goes to the
            // updated settings.
            var filteredApplications = currentSettingsConfiguration.NetworkSettings?.FilteredApplications;
            // An absent or empty old list ends the migration before the updated settings are
            // touched.
            if (filteredApplications == null || !filteredApplications.Any())
            {
                Logger.Info($"{MigrationNames.MigrationFilteredApplicationsToApplications} has been skipped, because of empty {nameof(currentSettingsConfiguration.NetworkSettings.FilteredApplications)}");
                return;
            }

            // Ensures the list exists, so that AddFilteredApplicationToFilteredHttpsSettings can
            // append to it without a null check.
            if (updatedSettingsConfiguration.NetworkSettings.FilteredApplications == null)
            {
                updatedSettingsConfiguration.NetworkSettings.FilteredApplications = new List<FilteredApplication>();
            }

            // ToList iterates a snapshot of the old list, so appending to the updated list inside
            // the loop cannot change what is enumerated.
            foreach (var filteredApplication in filteredApplications.ToList())
            {
                // It has to be done before AddFilteredApplicationToProtobufSettingsWithInstalledApps
                SetGenericDescriptionIfNeeded(filteredApplication);

                // Apply passes the updated settings here, so new Applications land in the upgraded
                // configuration.
                AddFilteredApplicationToProtobufSettingsIfNeeded(updatedSettingsConfiguration, filteredApplication);

                // It has to be done after AddFilteredApplicationToProtobufSettingsWithInstalledApps
                AddFilteredApplicationToFilteredHttpsSettings(filteredApplication, updatedSettingsConfiguration);
            }

            Logger.InfoAfterCall(methodName: null, MigrationNames.MigrationFilteredApplicationsToApplications, MigrationVersions.V800_5545_0);
        }

        /// <summary>
        /// The parameter receives the updated settings despite its name. Entries without an
        /// absolute path are skipped and logged at trace level.
        /// </summary>
        private void AddFilteredApplicationToProtobufSettingsIfNeeded(SettingsConfiguration currentSettingsConfiguration, FilteredApplication filteredApplication)
        {
            if (filteredApplication.AbsolutePath == null)
            {
                Logger.Trace($"{nameof(AddFilteredApplicationToProtobufSettingsIfNeeded)} - skipping {filteredApplication.Name} - no absolute path");
                return;
            }

            AddFilteredApplicationToProtobufSettingsWithInstalledApps(filteredApplication, out var application);

            // Applications is created on first use, so several entries share one list.
            if (currentSettingsConfiguration.Applications == null)
            {
                currentSettingsConfiguration.Applications = new List<Application>();
            }

            Logger.Info($"{nameof(AddFilteredApplicationToProtobufSettingsWithInstalledApps)} - adding {filteredApplication.AbsolutePath} to settings");

            currentSettingsConfiguration.Applications.Add(application);
        }

        /// <summary>
        /// Overwrites FileDescription on the filtered entry itself, which is an object from the
        /// current settings. Its Name is looked up in the fixed name-to-description map, and
        /// entries not in the map are left unchanged.
        /// </summary>
        private void SetGenericDescriptionIfNeeded(FilteredApplication filteredApplication)
        {
            if (_appNameToDescriptionDictionary.TryGetValue(filteredApplication.Name, out var descriptionName))
            {
                filteredApplication.FileDescription = descriptionName;
            }
        }

        /// <summary>
        /// Leaves protobufApplication null when building the InstalledApplication throws. The
        /// exception is logged as a quiet warning rather than stopping the migration.
        /// </summary>
        private void AddFilteredApplicationToProtobufSettingsWithInstalledApps(FilteredApplication filteredApplication, out Application protobufApplication)
        {
            protobufApplication = null;

            InstalledApplication installedApplication;

            try
            {
                // The installed-application record found for the path is preferred. A record is
                // built from the filtered entry only when that lookup returns null.
                installedApplication = CreateInstalledApplicationFromDetectedApp(filteredApplication) ??
                    CreateInstalledApplicationFromFilteredApp(filteredApplication);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, $"Skip adding {filteredApplication.AbsolutePath} to settings.");
                return;
            }

            // The factory receives the installed path and false. Filtering status, executable
            // names, category and description are then set on the result below.
            protobufApplication = _applicationFactory.CreateApplication(installedApplication.Path, false);
            SetApplicationFilteringStatusFromDetectedAppIfFound(protobufApplication, filteredApplication);

            if (installedApplication.ProgramFileNames != null)
            {
                // The installed record's program file names are appended to whatever executable
                // names the factory already put there.
                protobufApplication.ExecutableNames.AddRange(installedApplication.ProgramFileNames);
            }

            // The category is always Unknown, whichever source the installed record came from.
            protobufApplication.Category = ApplicationCategory.Unknown;

            // A null description becomes an empty string, so the field always holds a string.
            protobufApplication.FileDescription = installedApplication.FileDescription ?? string.Empty;
        }

        /// <summary>
        /// The Id comes from the management service, using the entry's path and name. IsBrowser is
        /// always false. The entry's executable names are copied into a new array.
        /// </summary>
        private InstalledApplication CreateInstalledApplicationFromFilteredApp(FilteredApplication filteredApplication)
        {
            Logger.Info($"Creating new {nameof(InstalledApplication)} for {filteredApplication.AbsolutePath}");

            // Only the AdblockerAgent type maps to SollenixWpf; every other filtered type becomes
            // a plain Application.
            return new InstalledApplication
            {
                ApplicationType = filteredApplication.ApplicationType == Sollenix.Global.Model.Enums.FilteredApplicationType.AdblockerAgent
                    ? ProcessedApplicationType.SollenixWpf
                    : ProcessedApplicationType.Application,
                Name = filteredApplication.Name,
                FileDescription = filteredApplication.FileDescription,
                Path = filteredApplication.AbsolutePath,
                Id = _windowsManagementService.GetIdByPath(filteredApplication.AbsolutePath, filteredApplication.Name),
                IsBrowser = false,
                ProgramFileNames = filteredApplication.ExecutableNames.ToArray(),
            };
        }

        private void SetApplicationFilteringStatusFromDetectedAppIfFound(Application application, FilteredApplication filteredApplication)
        {
            // The status is derived from the old filtered entry, not from the installed record, so
            // both lookup paths get it the same way.
            var applicationFilteringStatus = _applicationsFilteringStatusService.GetFilteringStatusFromFilteredApplication(filteredApplication);
            application.FilteringStatus = applicationFilteringStatus;
        }

        private static void AddFilteredApplicationToFilteredHttpsSettings(FilteredApplication filteredApplication, SettingsConfiguration settings)
        {
            // Entries that are both enabled and filtering HTTPS are skipped. Disabled entries, and
            // enabled ones with FilterHttps off, go into the updated list. For example, IsEnabled
            // true with FilterHttps false is added, but true with true is not.
            if (filteredApplication.IsEnabled && filteredApplication.FilterHttps)
            {
                return;
            }

            Logger.Info($"{nameof(AddFilteredApplicationToFilteredHttpsSettings)} - Adding {filteredApplication.Name} to filtered HTTPS settings...");
            // The same object from the current settings is added, so a description set earlier in
            // the loop travels with it.
            settings.NetworkSettings.FilteredApplications.Add(filteredApplication);
        }

        /// <summary>
        /// Gets the installed application from already installed applications list
        /// </summary>
        /// <param name="filteredApplication">
        /// FilteredApplication, that we need to find in installed applications list
        /// </param>
        /// <returns>
        /// <see cref="InstalledApplication"/> from installed applications or null
        /// </returns>
        private InstalledApplication CreateInstalledApplicationFromDetectedApp(FilteredApplication filteredApplication)
        {
            var filteredAppAbsolutePath = filteredApplication.AbsolutePath;

            // A null result makes the caller fall back to building the record from the filtered
            // entry.
            var installedApplication = _windowsManagementService.GetInstalledApplication(filteredAppAbsolutePath);

            // This throws only when the lookup found nothing and the path is also null. The caller
            // catches the exception, logs it and skips the entry.
            if (installedApplication == null && filteredApplication.AbsolutePath == null)
            {
                throw new InvalidOperationException($"{nameof(MigrationFilteredApplicationsToApplications)} - cannot add filtered application ({filteredApplication.Name}) into settings. Installed apps don't contain ths app and absolute path is null. Will be skipped.");
            }

            return installedApplication;
        }
    }
}
