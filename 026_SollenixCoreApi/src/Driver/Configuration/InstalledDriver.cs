using System;

namespace Sollenix.CoreApi.Driver.Configuration
{
    /// <summary>
    /// This enum restores the bitness of driver configs which were installed on the system
    /// </summary>
    [Flags]
    public enum InstalledDriver
    {
        /// <summary>
        /// Driver was not installed on the system
        /// </summary>
        None = 0,

        /// <summary>
        /// Avast driver
        /// </summary>
        Avast = 1 << 0,

        /// <summary>
        /// DrWeb driver
        /// </summary>
        DrWeb = 1 << 1,

        /// <summary>
        /// SolleNix VPN WFP driver
        /// </summary>
        SolleNixVpnWfp = 1 << 2,

        /// <summary>
        /// BitDefender driver
        /// </summary>
        BitDefender = 1 << 3,

        /// <summary>
        /// Warp driver
        /// </summary>
        Warp = 1 << 4,

        /// <summary>
        /// Kaspersky driver
        /// </summary>
        Kaspersky = 1 << 5,

        /// <summary>
        /// Legacy driver (TLS 1.3 is not offered over it); no detection reports it here
        /// </summary>
        Legacy = 1 << 6,

        /// <summary>
        /// Driver that only reads data; no detection reports it here
        /// </summary>
        OnlyReadableData = 1 << 7,

        /// <summary>
        /// ThirdParty and MicrosoftWinDivert: the driver ids 031's CoreApiConfigurationService tests (values unknown,
        /// appended after 031's SolleNixDriverVersion.AntiQuicFilter bit, 1 &lt;&lt; 8)
        /// </summary>
        ThirdParty = 1 << 9,

        MicrosoftWinDivert = 1 << 10
    }
}
