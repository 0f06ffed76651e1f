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

    public enum ArchitectureLocal { X86, X64, Arm, Arm64, Unknown };
    
    public enum DriverType
    {
        Wfp,
        Tdi
    }
}
