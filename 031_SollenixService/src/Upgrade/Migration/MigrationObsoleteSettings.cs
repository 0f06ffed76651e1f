using System.Collections.Generic;
using Sollenix.Global.Settings;
using Sollenix.Service.Upgrade.ObsoleteMigrations;
using SolleNix.Utils.SettingsUpgrade.Migration;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Separate migration that wraps up all obsolete migration steps
    /// </summary>
    public class MigrationObsoleteSettings
    {
        /// <summary>
        /// Steps run in the order the sequence yields them.
        /// </summary>
        private readonly IEnumerable<IMigrateFrom> _migrations;

        /// <summary>
        /// Initializes a new instance of the <see cref="MigrationObsoleteSettings" /> class.
        /// </summary>
        /// <param name="migrations">The obsolete migration steps.</param>
        public MigrationObsoleteSettings(IEnumerable<IMigrateFrom> migrations)
        {
            _migrations = migrations;
        }

        /// <summary>
        /// Applies all obsolete migration steps.
        /// </summary>
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // The settings arguments are not used; each step gets no settings and does its own
            // migration.
            foreach (var migration in _migrations)
            {
                migration.Migrate();
            }
        }
    }
}
