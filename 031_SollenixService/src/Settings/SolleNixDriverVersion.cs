using Sollenix.CoreApi.Driver.Configuration;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// Driver capability bits that WindowsAdvancedSettingsService tests on
    /// IDriverManagementService.InstalledDriver. No driver reports this bit here, so the check it
    /// guards is skipped.
    /// </summary>
    public static class SolleNixDriverVersion
    {
        /// <summary>
        /// The driver has applied the Anti-QUIC filter (the first bit after the InstalledDriver members).
        /// </summary>
        public const InstalledDriver AntiQuicFilter = (InstalledDriver)(1 << 8);
    }
}
