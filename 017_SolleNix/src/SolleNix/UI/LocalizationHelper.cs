namespace Sollenix.UI
{
    using Sollenix.UI.Properties;

    /// <summary>
    /// Looks up the UI's localized strings by resource key (the keys the UI models name, such as the
    /// DNS server type captions), in the culture the UI resources use.
    /// </summary>
    public class LocalizationHelper
    {
        /// <summary>
        /// The one helper the UI uses
        /// </summary>
        public static LocalizationHelper Instance { get; } = new LocalizationHelper();

        /// <summary>
        /// Gets the localized string of the key, or null when the resources hold none
        /// </summary>
        public string GetString(string key)
        {
            return Resources.ResourceManager.GetString(key, Resources.Culture);
        }
    }
}
