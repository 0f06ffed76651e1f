using Sollenix.Global.Model.WindowsRegistry;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// Service for interaction with the registry snapshot
    /// </summary>
    public interface IRegistrySnapshotStoreService
    {
        /// <summary>
        /// Restore the value of the specified key from a registry snapshot
        /// </summary>
        /// <param name="snapshot">Previously created registry value snapshot</param>
        void RestoreValue(RegistryValueSnapshot snapshot);
    }
}
