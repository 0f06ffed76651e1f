using System;

namespace Sollenix.Service.Settings.FilterSettingsSync
{
    /// <summary>
    /// Service for controlling the synchronization between general mode and adblocking mode
    /// </summary>
    public interface IAdblockingSyncService : IDisposable
    {
        /// <summary>
        /// Temporarily stop the synchronization of settings from general mode to adblocking mode
        /// </summary>
        void PauseSettingsSyncToFilters();

        /// <summary>
        /// Resume the synchronization of settings from general mode to adblocking mode
        /// </summary>
        void ResumeSettingsSyncToFilters();
    }
}
