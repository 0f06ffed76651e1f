using Sollenix.CoreApi.Driver.Configuration;
using SolleNix.Utils.Base.DriverInstaller;
using static Sollenix.Core.AGApi.AGNFApi;
using System;
using Sollenix.Core.Api.Driver;

namespace Sollenix.CoreApi.Driver
{
    /// <summary>
    /// The interface contains API for driver management
    /// </summary>
    public interface IDriverManagementService : IDisposable
    {
        /// <summary>
        /// Config which were installed on the system
        /// </summary>
        InstalledDriver InstalledDriver { get; }

        /// <summary>
        /// Release driver resources
        /// </summary>
        void Stop();

        /// <summary>
        /// Initialize driver rules, subscribe to driver events and start monitoring for network interfaces
        /// </summary>
        /// <param name="driverType">Driver type</param>
        NF_STATUS Init(DriverType driverType);

        /// <summary>
        /// Init NfHandler options
        /// </summary>
        /// <param name="driverConfiguration">Driver configuration structure</param>
        void InitNfHandlerOptions(INfHandlerConfiguration driverConfiguration);

        /// <summary>
        /// Decides whether a filtered application is Tor Browser. This overload takes the
        /// application entry from the core configuration, while the next one takes a bare
        /// executable path. Callers that hold a FilteredApplication should use this overload so the
        /// check sees the same entry that the filtering rules were built from.
        /// </summary>
        bool IsTorBrowser(FilteredApplication coreFilteredApplication);

        /// <summary>
        /// Same check as the overload above, but for a plain executable path, for example when only
        /// a process path is known and no filtered application entry exists for it yet. A path that
        /// matches no known application is not treated as Tor Browser.
        /// </summary>
        bool IsTorBrowser(string appPath);

        /// <summary>
        /// Start driver or driver rules installed monitor thread
        /// </summary>
        void StartDriverInstalledMonitor();

        /// <summary>
        /// Stop driver or driver rules installed monitor thread
        /// </summary>
        void StopDriverInstalledMonitor();

        /// <summary>
        /// Event for tracking of drivers for proper work of SolleNix
        /// </summary>
        event EventHandler<InstalledDriver> DriverInstalled;

        /// <summary>
        /// Sets tcp reassembly timeout. Default value is 5 minutes. Measured in 100 ns intervals.
        /// </summary>
        /// <param name="timeout">TCP reassembly timeout</param>
        uint SetTcpTimeout(uint timeout);
    }
}
