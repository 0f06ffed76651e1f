namespace Sollenix.UI.StateService
{
    /// <summary>
    /// Tiny wrapper to use support service in the desktop app UI.
    /// </summary>
    public interface IClientUserPreferencesSupportService
    {
        /// <summary>
        /// Email for support feedback.
        /// </summary>
        string UserEmailForSupportFeedback { get; set; }
        
        /// <summary>
        /// Email for login.
        /// </summary>
        string LicenseAccountEmail { get; set; }
    }
}
