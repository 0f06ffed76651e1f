using Sollenix.Service.Configuration.Strategies.Interfaces;

namespace Sollenix.Service.Configuration.Strategies
{
    /// <summary>
    /// Provider of settings url generators by setting 
    /// </summary>
    public interface ISettingsUrlGeneratorFactory
    {
        /// <summary>
        /// Resolves implementation of <see cref="ISettingsUrlGenerator"/> by <see cref="ISettingsUrlGenerator.SchemaVersion"/>.
        /// </summary>
        /// <param name="schemaVersion">Settings url generator schema version.</param>
        /// <returns>Implementation of <see cref="ISettingsUrlGenerator"/> with <see cref="ISettingsUrlGenerator.SchemaVersion"/> equals to given arg. Default is <see cref="Serializer.Strategies.SettingsUrlGeneratorV1"/>.</returns>
        ISettingsUrlGenerator Resolve(string schemaVersion);
    }
}
