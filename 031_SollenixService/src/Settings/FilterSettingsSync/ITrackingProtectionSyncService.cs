using System;

namespace Sollenix.Service.Settings.FilterSettingsSync
{
    /// <summary>
    /// Service for controlling the synchronization between general mode and tracking protection settings
    /// </summary>
    public interface ITrackingProtectionSyncService : IDisposable
    {
        /// <summary>
        /// Temporarily stop the two-way synchronization of settings between general mode and adblocking mode
        /// </summary>
        void PauseBidirectionalSync();

        /// <summary>
        /// Resume the two-way synchronization between general mode and adblocking mode
        /// </summary>
        void ResumeBidirectionalSync();
    }
}
