namespace Sollenix.Service.Database
{
    /// <summary>
    /// Settings Transfer Service interface
    /// </summary>
    public interface ISettingsTransferService
    {
        /// <summary>
        /// Imports the settings from json configuration file.
        /// </summary>
        /// <param name="importPath">The import path.</param>
        /// <param name="isUpgrade">Flag that indicates whether the import was made while sollenix was upgrading or not.</param>
        /// <returns>Imported version</returns>
        string Import(string importPath, bool isUpgrade);

        /// <summary>
        /// Imports the default user scripts.
        /// </summary>
        /// <param name="importPath"> The import path. </param>
        void ImportDefaultUserscripts(string importPath);

        /// <summary>
        /// Exports the specified export path.
        /// </summary>
        /// <param name="exportPath">The export path.</param>
        /// <param name="exportedPreferencesService">The exported preferences service.</param>
        void Export(string exportPath, IPreferencesService exportedPreferencesService = null);
    }
}
