namespace Sollenix.Service.Settings.SettingsTransfer
{
    /// <summary>
    /// Export sollenix settings to external file
    /// </summary>
    public interface ISettingsExportService
    {
        /// <summary>
        /// Exports sollenix settings and userfilters to the external files
        /// </summary>
        /// <param name="exportPath">Path to export</param>
        /// <returns>Result message derived from <see cref="ActionResult"/> or filter id (if export was called by specific for filtering purposes only)</returns>
        string ExportSettings(string exportPath);
    }
}
