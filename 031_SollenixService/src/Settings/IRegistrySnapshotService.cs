using Sollenix.Global.Model.WindowsRegistry;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// Service for accessing and modifying windows registry
    /// </summary>
    public interface IRegistrySnapshotService
    {
        /// <summary>
        /// Try to capture a snapshot of the current value of the specified key
        /// </summary>
        /// <param name="keyPath">Path of registry key</param>
        /// <param name="propertyName">The name of property</param>
        /// <returns>Return true if the snapshot was captured successfully, otherwise false</returns>
        bool TryCaptureSnapshot(string keyPath, string propertyName);

        /// <summary>
        /// Try to restore the value of the specified key from the snapshot
        /// </summary>
        /// <param name="keyPath">Path of registry key</param>
        /// <param name="propertyName">The name of property</param>
        /// <returns>Return true if the value was restored successfully, otherwise false</returns>
        bool TryRestoreFromSnapshot(string keyPath, string propertyName);
    }
}
