using Sollenix.Commons.Model.Settings;

namespace Sollenix.Service.Configuration.Strategies.Interfaces
{
    /// <summary>
    /// Interface for serializing settings into URL.
    /// </summary>
    public interface ISettingsUrlStrategy
    {
        /// <summary>
        /// Schema version of URL.
        /// </summary>
        string SchemaVersion { get; }

        /// <summary>
        /// Serializes <see cref="EntireConfiguration"/> to URL.
        /// </summary>
        /// <param name="entireConfiguration">Settings to serialize.</param>
        /// <returns>URL.</returns>
        string ToUrl(EntireConfiguration entireConfiguration);

        /// <summary>
        /// Deserializes URL to <see cref="EntireConfiguration"/>.
        /// </summary>
        /// <param name="settingsUrl">URL to parse.</param>
        /// <returns>Deserialized settings.</returns>
        EntireConfiguration FromUrl(string settingsUrl);
    }
}
