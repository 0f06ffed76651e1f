using System;
using SolleNix.Utils.DriverInstaller;

namespace Sollenix.CoreApi.Driver
{
    /// <summary>
    /// This controller uses PnpUtil.exe to install/uninstall driver
    /// https://msdn.microsoft.com/en-us/library/windows/hardware/ff539812.aspx
    /// </summary>
    public interface ICommandLineDriverInstaller : IDisposable
    {
        /// <summary>
        /// Installs driver and returns after driver is installed or timeout is occured
        /// </summary>
        /// <param name="driverType">Driver type</param>
        /// <returns>
        /// File path to installed driver
        /// </returns>
        string Install(DriverType driverType);
       
        /// <summary>
        /// Uninstalls driver and returns after driver is uninstalled or timeout is occured
        /// </summary>
        void Uninstall();

        /// <summary>
        /// Checks if driver should be reinstalled
        /// </summary>
        /// <param name="driverType">Driver type</param>
        bool ShouldReinstall(DriverType driverType);
        
        /// <summary>
        /// Gets driver name
        /// </summary>
        /// <param name="driverType">Driver type</param>
        string GetDriverName(DriverType driverType);
    }

    /// <summary>
    /// Each member is a distinct bit, so several detected drivers combine into one value with
    /// bitwise OR, for example Avast | DrWeb gives 0x06.
    /// </summary>
    [Flags]
    public enum InstalledDriver
    {
        /// <summary>
        /// None has its own bit rather than zero, so a value of 0 matches no named member, and
        /// HasFlag(None) is true only when this bit is set.
        /// </summary>
        None = 0x01,
        Avast = 0x02,
        DrWeb = 0x04,
        SolleNixVpn = 0x08
    }
}
