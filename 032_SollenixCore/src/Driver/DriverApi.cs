/*
 * Implements IDriverApi as thin wrappers over the AGNFApi native functions and holds no state of
 * its own. Rules are built with CreateNfRule, which fills an NF_RULE_EX and lets NfRuleExSizesInit
 * complete it, and are then handed to the driver with AddNfRules. Native status codes and values
 * are returned unchanged to the caller.
 */
namespace Sollenix.Core.Driver
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Net.Sockets;
    using SolleNix.Utils.Base.DriverInstaller;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Utils;
    using static Sollenix.Core.AGApi.AGNFApi;
    using Sollenix.Core.Api.Driver;

    /// <summary>
    /// The filtering driver API over the AGNFApi bindings (written: no first-commit file implements
    /// <see cref="IDriverApi"/>; 031 registers it and 026's DriverManagementService and NfRulesApi call it).
    /// </summary>
    public class DriverApi : IDriverApi
    {
        /// <see cref="IDriverApi.Init"/>
        public NF_STATUS Init(DriverType driverType)
        {
            Logger.Info("Initializing the {0} filtering driver", driverType);
            // driverType is only logged; the native call receives a zero pointer and two null
            // arguments whatever the type.
            return nf_initAG(IntPtr.Zero, null, null);
        }

        /// <see cref="IDriverApi.Stop"/>
        public void Stop()
        {
            nf_free();
        }

        /// <see cref="IDriverApi.DeleteRules"/>
        public NF_STATUS DeleteRules()
        {
            return nf_deleteRules();
        }

        /// <see cref="IDriverApi.CreateNfRule"/>
        public NF_RULE_EX CreateNfRule(NF_FILTERING_FLAG flag,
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
            ushort localPort = 0)
        {
            // The signed ids are cast to uint, so a negative value wraps: for example, -1 becomes
            // 4294967295. An absent address leaves both the address and mask arrays null, and an
            // absent NetworkMask leaves only the mask null.
            var rule = new NF_RULE_EX
            {
                filteringFlag = (uint)flag,
                protocol = (int)protocol,
                direction = (byte)direction,
                remotePort = remotePort,
                localPort = localPort,
                localProxyProcessId = (uint)localProxyProcessId,
                processName = processName,
                processId = (uint)pid,
                ip_family = (ushort)addressFamily,
                remoteIpAddress = remoteIpAddressWithNetworkMask?.Address.GetAddressBytes(),
                remoteIpAddressMask = remoteIpAddressWithNetworkMask?.NetworkMask?.GetAddressBytes(),
                localIpAddress = localIpAddressWithNetworkMask?.Address.GetAddressBytes(),
                localIpAddressMask = localIpAddressWithNetworkMask?.NetworkMask?.GetAddressBytes(),
                redirectTo = redirectTo
            };
            // Runs after every field is set and takes the rule by ref, so it completes this struct
            // itself rather than a copy.
            NfRuleExSizesInit(ref rule);
            return rule;
        }

        /// <see cref="IDriverApi.AddNfRules"/>
        public NF_STATUS AddNfRules(List<NF_RULE_EX> rules)
        {
            foreach (var rule in rules)
            {
                // A foreach variable can't be passed by ref, so the rule is copied into a local
                // first.
                var nfRule = rule;
                var status = nf_addRuleEx(ref nfRule, 0);
                // Stops at the first failure and returns its status. Rules added before it stay
                // added, and later rules are not tried. An empty list returns success.
                if (status != NF_STATUS.NF_STATUS_SUCCESS)
                {
                    return status;
                }
            }

            return NF_STATUS.NF_STATUS_SUCCESS;
        }

        /// <see cref="IDriverApi.InitNfHandlerOptions"/>
        public void InitNfHandlerOptions(INfHandlerConfiguration nfHandlerConfiguration)
        {
            // A null DnsProxyPorts is replaced by DnsProxyPorts.Empty, so the port fields below
            // are always read from an object.
            var ports = nfHandlerConfiguration.DnsProxyPorts ?? DnsProxyPorts.Empty;
            AGNFHandlerSetOptions(nfHandlerConfiguration.DriverMode, IntPtr.Zero, 0, ports.Udp, ports.Tcp4, ports.Tcp4ForEch,
                nfHandlerConfiguration.DnsProxyProcessId);
            AGNFHandlerSetLocalApiRedirected(nfHandlerConfiguration.IsLocalApiRedirected);
        }

        /// <see cref="IDriverApi.SetTcpTimeout"/>
        public uint SetTcpTimeout(uint timeout)
        {
            return nf_setTCPTimeout(timeout);
        }
    }
}
