using Sollenix.Commons.Model.Settings;

namespace Sollenix.Service.Configuration.Strategies.Interfaces
{
    /// <summary>
    /// Serializes <see cref="EntireConfiguration"/> to URL.
    /// </summary>
    public interface ISettingsUrlGenerator
    {
        /// <summary>
        /// Schema version of URL.
        /// </summary>
        string SchemaVersion { get; }

        /// <summary>
        /// Gets url from <see cref="EntireConfiguration"/>. 
        /// </summary>
        /// <param name="entireConfiguration">Configuration to serialize.</param>
        /// <returns>Serialized URL.</returns>
        string GetUrl(EntireConfiguration entireConfiguration);
    }
}
