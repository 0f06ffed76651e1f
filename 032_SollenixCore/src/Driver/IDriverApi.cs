namespace Sollenix.Core.Driver
{
    using System.Collections.Generic;
    using System.Net.Sockets;
    using SolleNix.Utils.Base.DriverInstaller;
    using SolleNix.Utils.Base.Utils;
    using static Sollenix.Core.AGApi.AGNFApi;
    using Sollenix.Core.Api.Driver;

    /// <summary>
    /// Wrapper over the filtering driver. The members suggest this order: Init first, then rule
    /// set-up, and Stop last. Every NF_STATUS result should be checked, because a non-zero value
    /// from Init means the driver did not start and later calls cannot rely on it.
    /// </summary>
    public interface IDriverApi
    {
        /// <summary>
        /// Initializes filtering driver
        /// </summary>
        /// <returns>on error returns !=0 value</returns>
        NF_STATUS Init(DriverType driverType);

        /// <summary>
        /// Stops filtering driver
        /// </summary>
        void Stop();

        /// <summary>
        /// Removes all current rules from driver
        /// </summary>
        /// <returns>on error NF_STATUS error code</returns>
        NF_STATUS DeleteRules();

        /// <summary>
        /// Builds one rule without sending it to the driver; pass the result to AddNfRules. Each
        /// optional argument defaults to 0, null or AddressFamily.Unspecified, so leaving one out
        /// adds no condition for that field. For example, giving only the flag, protocol and
        /// direction makes a rule that matches every port, process and address for that protocol
        /// and direction.
        /// </summary>
        NF_RULE_EX CreateNfRule(NF_FILTERING_FLAG flag,
            ProtocolType protocol,
            NF_DIRECTION direction,
            ushort remotePort = 0,
            int localProxyProcessId = 0,
            string processName = null,
            int pid = 0,
            AddressFamily addressFamily = AddressFamily.Unspecified,
            IpAddressWithNetworkMask remoteIpAddressWithNetworkMask = null,
            IpAddressWithNetworkMask localIpAddressWithNetworkMask = null,
            byte[] redirectTo = null,
            ushort localPort = 0);

        /// <summary>
        /// Sends a batch of rules built by CreateNfRule to the driver and returns its NF_STATUS.
        /// Use DeleteRules before adding a new full set, otherwise the new rules join the ones
        /// already loaded.
        /// </summary>
        NF_STATUS AddNfRules(List<NF_RULE_EX> rules);

        /// <summary>
        /// Initializes network filter options
        /// </summary>
        void InitNfHandlerOptions(INfHandlerConfiguration nfHandlerConfiguration);

        /// <summary>
        /// Mechanize TCP timeout
        /// </summary>
        /// <param name="timeout">TCP timeout</param>
        /// <returns>TCP timeout</returns>
        uint SetTcpTimeout(uint timeout);
    }
}
