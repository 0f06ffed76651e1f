using Sollenix.Commons.Model.Settings;

namespace Sollenix.Service.Configuration.Strategies.Interfaces
{
    /// <summary>
    /// Interface for parsing serialized settings from URL.
    /// </summary>
    public interface ISettingsUrlParser
    {
        /// <summary>
        /// Schema version of URL.
        /// </summary>
        string SchemaVersion { get; }

        /// <summary>
        /// Deserializes URL to <see cref="EntireConfiguration"/>.
        /// </summary>
        /// <param name="settingsUrl">URL to parse.</param>
        /// <returns>Deserialized settings.</returns>
        EntireConfiguration Parse(string settingsUrl);
    }
}
