using Sollenix.CoreApi.Driver.Configuration;
using System.Collections.Generic;

namespace Sollenix.CoreApi.Driver
{
    /// <summary>
    /// The interface contains API for interaction with NF-driver (rules manager)
    /// </summary>
    public interface IDriverApi
    {
        /// <summary>
        /// Initialize driver rules, subscribe to events and start monitoring for network interfaces
        /// </summary>
        /// <param name="driverConfiguration"></param>
        /// <param name="proxyListenPort">Proxy listen port</param>
        void Reload(DriverConfiguration driverConfiguration, ushort proxyListenPort);

        /// <summary>
        /// Initialize driver rules, subscribe to driver events and start monitoring for network interfaces
        /// </summary>
        /// <param name="driverName">Driver name</param>
        /// <param name="driverConfiguration"></param>
        /// <param name="proxyListenPort">Proxy listen port</param>
        void Start(string driverName, DriverConfiguration driverConfiguration, ushort proxyListenPort);

        /// <summary>
        /// Stops driver event handling and network filtering, network interfaces monitoring, releases driver resources.
        /// </summary>
        void Stop();

        /// <summary>
        /// Closes established Udp connections for PIDs
        /// </summary>
        /// <param name="pidList">List of PIDs</param>
        void CloseEstablishedUdpConnections(List<uint> pidList);

        /// <summary>
        /// Init NfHandler options
        /// </summary>
        /// <param name="driverConfiguration">Driver configuration structure</param>
        void InitNfHandlerOptions(Core.Api.Driver.INfHandlerConfiguration driverConfiguration);
    }
}
