namespace Sollenix.Service.Settings
{
    /// <summary>
    /// Manages the autostart registry entries, which specify applications that run automatically when
    /// Windows starts. These entries are located in the registry under:
    /// HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Run (for machine autostart)
    /// and HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Run (for current user autostart).
    /// </summary>
    public interface IApplicationStartupService
    {
        /// <summary>
        /// Sets application startup parameters based on current registry settings.
        /// </summary>
        void SetApplicationStartupParameters();
    }
}
