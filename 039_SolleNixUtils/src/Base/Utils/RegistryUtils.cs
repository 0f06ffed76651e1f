namespace SolleNix.Utils.Base.Utils
{
    using Microsoft.Win32;

    /// <summary>
    /// SolleNix.Utils.Windows.RegistryUtils under the name the installer base (016) uses, with the
    /// Ext forms that take the hive apart from the path and read the 64-bit view.
    /// </summary>
    public class RegistryUtils : SolleNix.Utils.Windows.RegistryUtils
    {
        /// <summary>
        /// Reads the key's default (unnamed) value.
        /// </summary>
        public static T GetValue<T>(string keyName, T defaultValue) => GetValue(keyName, null, defaultValue);

        public static T GetValueExt<T>(RegistryHive hive, string keyName, string propertyName, T defaultValue)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
            using (var key = baseKey.OpenSubKey(keyName))
            {
                return (T)(key?.GetValue(propertyName, defaultValue) ?? defaultValue);
            }
        }

        public static void SetValueExt(RegistryHive hive, string keyName, string propertyName, object propertyValue)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
            using (var key = baseKey.CreateSubKey(keyName))
            {
                key.SetValue(propertyName, propertyValue);
            }
        }
    }
}
