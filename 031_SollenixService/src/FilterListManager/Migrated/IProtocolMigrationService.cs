using SolleNix.Utils.Files;
using Sollenix.Global.Settings;

namespace Sollenix.Service.FilterListManager.Migrated
{
    /// <summary>
    /// Extension services for migrating groups, lists and settings from the "old" protocol version to Filter List Manager
    /// </summary>
    public interface IProtocolMigrationService
    {
        /// <summary>
        /// Physically migrates filter settings from old protocol to Filter List Manager
        /// </summary>
        /// <param name="updatedSettingsConfiguration">Updated settings configuration</param>
        /// <param name="tempDirectory">Temp directory helper</param>
        void MigrateFilterSubscription(SettingsConfiguration updatedSettingsConfiguration, TempDirectory tempDirectory);

        /// <summary>
        /// Gets migrated protocol version
        /// </summary>
        string ProtocolVersion { get; }
    }
}
