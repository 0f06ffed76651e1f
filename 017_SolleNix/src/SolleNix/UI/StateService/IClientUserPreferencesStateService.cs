namespace Sollenix.UI.StateService
{
    /// <summary>
    /// Encapsulate user preferences which shared application's UI.
    /// Calls IStorage as a backstore.
    /// </summary>
    /// <remarks>
    /// IStorage may throw exceptions, which will be ignored.
    /// </remarks>
    public interface IClientUserPreferencesStateService
    {
        /// <summary>
        /// The theme ID.
        /// </summary>
        int ThemeId { get; set; }
        
        /// <summary>
        /// The theme ID used in the expanded state.
        /// </summary> 
        int ThemeIdExpanded { get; }

        /// <summary>
        /// The tooltip settings collapsed state.
        /// </summary>
        bool IsSettingsCollapsed { get; set; }

        /// <summary>
        /// The file, which used in the Import and Export setting commnds.
        /// </summary>
        string SettingFile { get; set; }
    }
}
