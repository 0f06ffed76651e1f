using SolleNix.Utils.Files;
using Sollenix.Global.Settings;

namespace Sollenix.Service.FilterListManager.Migrated
{
    /// <summary>
    /// Manager service for migrating user groups, lists and specific settings from the old protocol  to Filter List Manager
    /// </summary>
    public interface IProtocolMigrationManagerService
    {
        /// <summary>
        /// Applies migration
        /// </summary>
        /// <param name="currentProtocolVersion">Current protocol version (that we are migrating from)</param>
        /// <param name="updatedSettingsConfiguration">Updated settings configuration</param>
        /// <param name="tempDirectory">Temp directory helper</param>
        void ApplyMigration(string currentProtocolVersion, SettingsConfiguration updatedSettingsConfiguration, TempDirectory tempDirectory);
    }
}
