using Sollenix.Service.Configuration.Strategies.Interfaces;

namespace Sollenix.Service.Configuration.Strategies
{
    /// <summary>
    /// Provider of settings url parsers by setting 
    /// </summary>
    public interface ISettingsUrlParserFactory
    {
        /// <summary>
        /// Resolves implementation of <see cref="ISettingsUrlParser"/> by <see cref="ISettingsUrlParser.SchemaVersion"/>.
        /// </summary>
        /// <param name="schemaVersion">Settings url parser schema version.</param>
        /// <returns>Implementation of <see cref="ISettingsUrlParser"/> with <see cref="ISettingsUrlParser.SchemaVersion"/> equals to given arg. Default is <see cref="Serializer.Strategies.SettingsUrlParserV1"/>.</returns>
        ISettingsUrlParser Resolve(string schemaVersion);
    }
}
