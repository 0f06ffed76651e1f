namespace Sollenix.Burn.Commons
{
    /// <summary>
    /// Registry access by full key name ("HKEY_LOCAL_MACHINE\SOFTWARE\..."), through the utilities library.
    /// </summary>
    public static class RegistryUtils
    {
        public static T GetValue<T>(string keyName, string propertyName, T defaultValue)
        {
            return SolleNix.Utils.Windows.RegistryUtils.GetValue(keyName, propertyName, defaultValue);
        }

        public static void SetValue<T>(string keyName, string propertyName, T propertyValue)
            where T : class
        {
            SolleNix.Utils.Windows.RegistryUtils.SetValue(keyName, propertyName, propertyValue);
        }
    }
}
