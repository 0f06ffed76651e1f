using Sollenix.Commons.Model.Settings;

namespace Sollenix.Service.Configuration.Strategies
{
    /// <summary>
    /// Provides methods to build settings url <see cref="Sollenix.Commons.Model.Settings.EntireConfiguration"/>.
    /// </summary>
    public interface ISettingsUrlFactory
    {
        /// <summary>
        /// Creates settings url by <see cref="EntireConfiguration"/>.
        /// The schema version is set to <see cref="Constants.CURRENT_SETTINGS_URL_SCHEMA_VERSION"/>.
        /// </summary>
        /// <param name="entireConfiguration">The configuration to serialize.</param>
        /// <returns>A settings url.</returns>
        string ToUrl(EntireConfiguration entireConfiguration);

        /// <summary>
        /// Parses the settings url to <see cref="EntireConfiguration"/>.
        /// </summary>
        /// <param name="settingsUrl">The settings url to parse.</param>
        /// <returns>Parsed <see cref="EntireConfiguration"/>.</returns>
        EntireConfiguration FromUrl(string settingsUrl);
    }
}
