namespace Sollenix.Service.Settings
{
    /// <summary>
    /// Setting Service interface.
    /// </summary>
    public interface ISettingService
    {
        /// <summary>
        /// Imports setting by path
        /// </summary>
        /// <param name="importPath">Import path</param>
        /// <param name="isUpgrade">Identifies if import should be performed as Upgrade or just import on start</param>
        /// <returns>Name of current configuration in case of false upgrade</returns>
        string Import(string importPath, bool isUpgrade);

        /// <summary>
        /// Resets to default values
        /// </summary>
        void ResetToDefaults();

        /// <summary>
        /// Userscripts were moved to database 3.4.3 from file storage.
        /// There is a database update (from scripts) for adding email protection files, and can also calls from UI.  
        /// </summary>
        void ResetUserscriptsToDefaults();

        /// <summary>
        /// Settings that are registry-based and can vary depending on the Windows versions
        /// </summary>
        void InitializeEnvironmentSpecificSettings();
    }
}
