namespace Sollenix.UI.Service
{
    /// <summary>
    /// Holds application-wide state flags for the UI.
    /// </summary>
    public interface IApplicationStateService
    {
        /// <summary>
        /// Gets or sets value indicating that it is the first run of application after installation
        /// </summary>
        bool IsApplicationFirstRun { get; set; }
    }
}
