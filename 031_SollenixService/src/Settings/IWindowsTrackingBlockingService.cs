using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// <seealso cref="WindowsTrackingBlockingService"/>
    /// </summary>
    public interface IWindowsTrackingBlockingService
    {
        /// <summary>
        /// Applies WindowsTrackingSettings after changing the <see cref="ProtectionSettings"/>
        /// </summary>
        /// <param name="newProtectionSettings">The new protection settings</param>
        /// <param name="previousProtectionSettings">The protection settings used before</param>
        void ApplyWindowsTrackingSettings(ProtectionSettings newProtectionSettings, ProtectionSettings previousProtectionSettings);
    }
}
