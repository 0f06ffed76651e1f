using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Helper;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Migration that removes installer app executable files from applications list.
    /// These paths were incorrectly saved by process elevation callback in earlier versions.
    /// </summary>
    [MigrationConfig(39.0f, "MigrationCleanupInstallerAppEntries", "8.0.5543.0")]
    public class MigrationCleanupInstallerAppEntries : IMigration<SettingsConfiguration>
    {
        /// <summary>
        /// Based on the version formatter: release_number.build_number.0.0
        /// </summary>
        private const string MigrationVersion = "8.0.5543.0";

        private readonly IPreferencesService _preferencesService;

        /// <summary>
        /// Initializes a new instance of the <see cref="MigrationCleanupInstallerAppEntries" /> class.
        /// </summary>
        /// <param name="preferencesService">Preferences service for accessing applications</param>
        public MigrationCleanupInstallerAppEntries(IPreferencesService preferencesService)
        {
            _preferencesService = preferencesService;
        }

        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            var applications = _preferencesService.GetApplications();
            // Both a null list and an empty list mean there is nothing to clean up.
            if (applications == null || applications.Count == 0)
            {
                Logger.Verbose("No applications found, skipping installer app cleanup");
                return;
            }

            // Find installer app entries using the shared helper
            var installerApps = applications
                .Where(app => InstallerPathExclusions.IsInstallerPath(app.Path))
                .ToList();

            if (installerApps.Count == 0)
            {
                Logger.Verbose("No installer app entries found in applications");
                return;
            }

            // Remove all installer app entries directly from database
            foreach (var app in installerApps)
            {
                Logger.Verbose("Removing installer app entry: {0} (path: {1})", app.Name, app.Path);
                // Removal is keyed by path, so any other entries that share this path are removed
                // as well.
                _preferencesService.RemoveApplication(app.Path);
            }

            Logger.Info("Cleaned up {0} installer app entries from applications list", installerApps.Count);
        }
    }
}
