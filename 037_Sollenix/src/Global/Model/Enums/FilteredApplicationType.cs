namespace Sollenix.Global.Model.Enums
{
    /// <summary>
    /// Filtered Applications Types (browsers, applications, IE modern UI applications)
    /// </summary>
    [System.Obsolete("Use ProcessedApplicationType of AppType")]
    public enum FilteredApplicationType
    {
        /// <summary>
        /// Browser
        /// </summary>
        Browser,

        /// <summary>
        /// Application
        /// </summary>
        Application,

        /// <summary>
        /// Microsoft Edge based modern UI application (DLL externsion)
        /// </summary>
        ModernUI
    }
}
