using System;

namespace SolleNix.Utils.Base.DriverInstaller
{
    /// <summary>
    /// Installs or removes a network filtering driver; callers must dispose it after use.
    /// </summary>
    public interface IDriverInstaller : IDisposable
    {
        string Install(DriverType driverType);
        void Uninstall();
        bool ShouldReinstall(DriverType driverType);
    }

    public enum ArchitectureLocal { X86, X64, Arm, Arm64, Unknown,
        // The names the core's library providers (032) use.
        ArchitectureX86 = X86, ArchitectureX64 = X64, ArchitectureArm = Arm, ArchitectureArm64 = Arm64,
        // The names of the service and the settings' locations.
        X64Bit = X64, ARM64 = Arm64,
        // The names ApplicationUtils.IsTdiAllowed uses.
        x86 = X86, amd64 = X64 };
    
    public enum DriverType
    {
        Wfp,
        Tdi,
        // The types of the core API's driver configuration (026).
        Standard,
        Sock,
        VPN,
        Kaspersky,
        WsSecure,
        // The service's TUN driver (031 NetworkFilteringService).
        Tun,
        // The stored settings' driver kinds (024 NetworkSettingsToNetworkSettingsMapper).
        User,
        Kernel,
        Auto,
        Ndis,
        // No driver: the settings link's driver type (031 SettingsUrlSchema4Generator; value unknown, appended).
        None,
    }
}
