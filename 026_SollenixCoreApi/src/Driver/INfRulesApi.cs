using System.Collections.Generic;
using static Sollenix.Core.AGApi.AGNFApi;
using Sollenix.CoreApi.Driver.Configuration;

namespace Sollenix.CoreApi.Driver
{
    /// <summary>
    /// The interface contains API for interaction with NF-driver rules
    /// </summary>
    public interface INfRulesApi
    {
        /// <summary>
        /// Delete rules from driver
        /// </summary>
        NF_STATUS DeleteRules();

        /// <summary>
        /// Add driver rules
        /// </summary>
        /// <param name="proxyListenPort">Proxy listen port</param>
        /// <param name="isExclusionsMode">
        /// True if exclusions mode is on.
        /// This means that rules should be first applied to excluded apps for filtering and then removed for them.
        /// </param>
        void AddRules(DriverConfiguration driverConfiguration, ushort proxyListenPort, bool isExclusionsMode);

        /// <summary>
        /// Add rules to close udp connections
        /// </summary>
        /// <param name="pidList">List of PIDs</param>
        void AddRulesToCloseUdpConnections(List<uint> pidList);
    }
}
