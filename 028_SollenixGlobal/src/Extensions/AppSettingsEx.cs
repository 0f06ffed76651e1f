namespace Sollenix.Global.Extensions
{
    using Sollenix.Commons;

    /// <summary>
    /// App-settings lookup that <see cref="Settings.Domains"/> and <see cref="Settings.Urls"/> pass every value
    /// through on each read; written from those callers (the first commit does not hold it): an app setting
    /// stored under the value replaces it, otherwise the value stands.
    /// </summary>
    public static class AppSettingsEx
    {
        public static string GetValue(string value)
        {
            return string.IsNullOrEmpty(value) ? value : ConfigurationUtils.ReadValue(value) ?? value;
        }
    }
}
