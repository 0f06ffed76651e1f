using Sollenix.Commons.Model.Settings;

namespace Sollenix.Service.Configuration
{
    /// <summary>
    /// Service to create <see cref="EntireConfiguration"/> from and to current settings 
    /// </summary>
    public interface IEntireConfigurationService
    {
        /// <summary>
        /// Creates <see cref="EntireConfiguration"/> from current settings.
        /// </summary>
        /// <returns>Created <see cref="EntireConfiguration"/></returns>
        EntireConfiguration FromCurrentSettings();

        /// <summary>
        /// Applies current settings from <see cref="EntireConfiguration"/>.
        /// </summary>
        /// <param name="entireConfiguration"></param>
        void ToCurrentSettings(EntireConfiguration entireConfiguration);
    }
}
