using Sollenix.Global.Model.WindowsRegistry;
using Sollenix.Service.Database;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using System;
using System.Linq;

namespace Sollenix.Service.Settings
{
    /// <summary>
    ///     Offers public methods for safely interacting with snapshot of Windows registry property value
    /// </summary>
    public sealed class RegistrySnapshotService : IRegistrySnapshotService
    {
        private readonly IPreferencesService _preferencesService;
        private readonly IRegistrySnapshotStoreService _registrySnapshotStoreService;

        /// <summary>
        /// Snapshot ids join key path and property name with a dash, e.g. key "Software\X" and
        /// property "Y" give "Software\X-Y".
        /// </summary>
        private const string ID_STUB = "{0}-{1}";

        /// <summary> Initializes a new instance of the <see cref="RegistrySnapshotService"/> class. </summary>
        public RegistrySnapshotService(IPreferencesService preferencesService, IRegistrySnapshotStoreService snapshotStoreService)
        {
            _registrySnapshotStoreService = snapshotStoreService;
            _preferencesService = preferencesService;
        }

        /// <summary>
        ///     Attempts to safely capture snapshot of registry property value
        /// </summary>
        /// <param name="keyPath"> The registry key path </param>
        /// <param name="propertyName"> The target registry property name </param>
        /// <returns> The operation result - success (registry snapshot has been created) or failed (IO-related exception, missing registry key, etc.) </returns>
        public bool TryCaptureSnapshot(string keyPath, string propertyName)
        {
            try
            {
                // Any exception from reading the registry or saving the snapshot is logged and
                // turned into false, so callers never see it.
                return CaptureValue(keyPath, propertyName);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "[ex:RegistrySnapshotService.TryCaptureSnapshot] Error capturing Windows registry value snapshot, an exception thrown.", keyPath, propertyName);
            }

            return false;
        }

        /// <summary>
        ///     Captures the registry value snapshot
        /// </summary>
        /// <param name="keyPath"> The registry key path </param>
        /// <param name="propertyName"> The target registry property name </param>
        /// <returns> The operation result - success (registry snapshot has been created) or failed (IO-related exception, missing registry key, etc.) </returns>
        private bool CaptureValue(string keyPath, string propertyName)
        {
            // Verification of an already existent snapshot for specified Windows registry value
            if (GetExistingSnapshot(keyPath, propertyName) != null)
            {
                Logger.Verbose("[ag:RegistrySnapshotService.CaptureValue] Windows registry value snapshot not captured, as it already captured by service:\n{0}", keyPath);
                return false;
            }

            // Obtaining the current Windows registry value
            var registryValue = RegistryUtils.GetValue<int?>(keyPath, propertyName, null);

            var snapshotId = GetSnapshotId(keyPath, propertyName);

            // Preparing descripter for current Windows registry value, that will be stored in database
            var registryValueSnapshot = new RegistryValueSnapshot
            {
                Id = snapshotId,
                KeyPath = keyPath,
                PropertyName = propertyName,
                PropertyValue = registryValue
            };

            // The snapshot is persisted through the preferences service, which is also where
            // GetExistingSnapshot looks it up.
            _preferencesService.SaveRegistrySnapshot(registryValueSnapshot);

            return true;
        }

        /// <summary>
        ///     Attempts to safely restore Windows registry value from snapshot
        /// </summary>
        /// <param name="keyPath"> The registry key path </param>
        /// <param name="propertyName"> The target registry property name </param>
        /// <returns> The operation result - success (registry value has been restored) or failed (IO-related exception, missing registry key, etc.) </returns>
        public bool TryRestoreFromSnapshot(string keyPath, string propertyName)
        {
            try
            {
                // Any exception from restoring or removing the snapshot is logged and turned into
                // false.
                return RestoreFromSnapshot(keyPath, propertyName);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "[ex:RegistrySnapshotService.TryRestoreFromSnapshot] Error restoring Windows registry value from snapshot, an exception thrown.", keyPath, propertyName);
            }

            return false;
        }

        /// <summary>
        ///     Restore Windows registry value from snapshot
        /// </summary>
        /// <param name="keyPath"> The registry key path </param>
        /// <param name="propertyName"> The target registry property name </param>
        /// <returns> The operation result - success (registry value has been restored) or failed (IO-related exception, missing registry key, etc.) </returns>
        private bool RestoreFromSnapshot(string keyPath, string propertyName)
        {
            // Verification of an already non-existent snapshot for specified Windows registry value
            var existingSnapshot = GetExistingSnapshot(keyPath, propertyName);
            if (existingSnapshot == null)
            {
                Logger.Verbose("[ag:RegistrySnapshotService.RestoreFromSnapshot] Not found Windows registry value snapshot to restore, as it already deleted by service:\n{0}", keyPath);
                return false;
            }

            // Restore comes before removal, so a failed restore throws before the snapshot is
            // deleted and a later call can retry it.
            _registrySnapshotStoreService.RestoreValue(existingSnapshot);

            // Removing the snapshot lets a later TryCaptureSnapshot record a fresh value for the
            // same key and property.
            _preferencesService.RemoveRegistrySnapshot(existingSnapshot);

            return true;
        }

        #region PRIVATE METHODS

        /// <summary>
        ///     Obtains the unique database snapshot identifier by specified Windows registry descripter
        /// </summary>
        /// <param name="keyPath"> The registry key path </param>
        /// <param name="propertyName"> The target registry property name </param>
        /// <returns> The unique identifier for snapshot descripter record in database </returns>
        private string GetSnapshotId(string keyPath, string propertyName)
        {
            // Must use the same format as GetExistingSnapshot, or stored snapshots would never be
            // found again.
            return string.Format(ID_STUB, keyPath, propertyName);
        }

        /// <summary>
        ///     Obtains the existing registry snapshot by specified target Windows registry descripter
        /// </summary>
        /// <param name="keyPath"> The registry key path </param>
        /// <param name="propertyName"> The target registry property name </param>
        private RegistryValueSnapshot GetExistingSnapshot(string keyPath, string propertyName)
        {
            var snapshots = _preferencesService.GetRegistrySnapshots();

            // Gets the snapshot id to search by
            var snapshotId = string.Format(ID_STUB, keyPath, propertyName);

            // Ids are compared ignoring case, so key paths that differ only in letter case map to
            // the same snapshot.
            return snapshots.FirstOrDefault(s => s.Id.EqualsIgnoreCase(snapshotId));
        }

        #endregion
    }
}
