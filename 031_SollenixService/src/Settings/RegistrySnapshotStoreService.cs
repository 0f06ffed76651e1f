/*
 * Writes a saved registry value back to its key. A null snapshot value deletes the value; any
 * other value is set, converted to int when its text parses as one.
 */
using Sollenix.Global.Model.WindowsRegistry;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// Service for snapshot restoring.
    /// </summary>
    
    public sealed class RegistrySnapshotStoreService : IRegistrySnapshotStoreService
    {
        /// <summary>
        /// Sets the previous value.
        /// </summary>
        /// <param name="snapshot">Registry value snapshot.</param>
        public void RestoreValue(RegistryValueSnapshot snapshot)
        {
            if (snapshot.PropertyValue == null)
            {
                Logger.Info("Prior value of '{0}, key {1}' has been empty. Deleting the value during restoring.", snapshot.KeyPath, snapshot.PropertyName);
                RegistryUtils.DeleteValueIfNeeded(snapshot.KeyPath, snapshot.PropertyName);

                return;
            }

            var isIntValue = true;
            // Any value whose ToString parses as Int32 is written as an int, so the string "42"
            // becomes 42, while "4.5" or "3000000000" are written as the original object.
            if (!int.TryParse(snapshot.PropertyValue.ToString(), out int intValue))
            {
                Logger.Verbose("Failed to parse numerical value '{0}'", snapshot.PropertyValue);
                isIntValue = false;
            }

            RegistryUtils.SetValueIfNeeded<object>(
                snapshot.KeyPath,
                snapshot.PropertyName,
                isIntValue ? (object)intValue : snapshot.PropertyValue);
        }
    }
}
