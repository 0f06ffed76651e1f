/*
 * Base event handler for the protocol filter that leaves only tcpConnected and dataAvailable to
 * subclasses and gives every other callback an empty or pass-through default. The post methods
 * forward data and connection state to NFAPI. After each TCP post, the connection's driver
 * filtering is switched off once PFAPI reports that it can be disabled.
 */
namespace Sollenix.Network.ProtocolFilter
{
    using Sollenix.Network.NetFilter;
    using System;

    public abstract class PFEventsDefault : PFEvents
    {
        public abstract void tcpConnected(ulong id, NF_TCP_CONN_INFO pConnInfo);
        public abstract void dataAvailable(ulong id, ref PFObject pObject);

        public virtual void threadStart()
        {
        }

        public virtual void threadEnd()
        {
        }

        public virtual void tcpConnectRequest(ulong id, ref NF_TCP_CONN_INFO pConnInfo)
        {
        }

        public  virtual void tcpClosed(ulong id, NF_TCP_CONN_INFO pConnInfo)
        {}

        public virtual void udpCreated(ulong id, NF_UDP_CONN_INFO pConnInfo) { }

        public virtual void udpConnectRequest(ulong id, ref NF_UDP_CONN_REQUEST pConnReq) { }

        public virtual void udpClosed(ulong id, NF_UDP_CONN_INFO pConnInfo)
        {
        }

        /// <summary>
        /// Unless overridden, every partial data chunk is answered with DPCR_FILTER.
        /// </summary>
        public virtual PF_DATA_PART_CHECK_RESULT dataPartAvailable(ulong id, ref PFObject pObject)
        {
            return PF_DATA_PART_CHECK_RESULT.DPCR_FILTER;
        }

        /// <summary>
        /// The data is posted before the disable check, and the method returns the status of the
        /// post; the result of nf_tcpDisableFiltering is not used.
        /// </summary>
        public virtual NF_STATUS tcpPostSend(ulong id, IntPtr buf, int len)
        {
            NF_STATUS r = NFAPI.nf_tcpPostSend(id, buf, len);

            if (PFAPI.pf_canDisableFiltering(id))
            {
                NFAPI.nf_tcpDisableFiltering(id);
            }

            return r;
        }


        /// <summary>
        /// Same order as tcpPostSend, for data going to the application.
        /// </summary>
        public virtual NF_STATUS tcpPostReceive(ulong id, IntPtr buf, int len)
        {
            NF_STATUS r = NFAPI.nf_tcpPostReceive(id, buf, len);

            if (PFAPI.pf_canDisableFiltering(id))
            {
                NFAPI.nf_tcpDisableFiltering(id);
            }

            return r;
        }

        /// <summary>
        /// The suspended flag is handed to the driver unchanged, as are the UDP versions'
        /// arguments.
        /// </summary>
        public virtual NF_STATUS tcpSetConnectionState(ulong id, int suspended)
        {
            return NFAPI.nf_tcpSetConnectionState(id, suspended);
        }

        public virtual NF_STATUS udpPostSend(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options, int optionsLen)
        {
            return NFAPI.nf_udpPostSend(id, remoteAddress, buf, len, options);
        }

        public  virtual NF_STATUS udpPostReceive(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options, int optionsLen)
        {
            return NFAPI.nf_udpPostReceive(id, remoteAddress, buf, len, options);
        }

        public virtual NF_STATUS udpSetConnectionState(ulong id, int suspended)
        {
            return NFAPI.nf_udpSetConnectionState(id, suspended);
        }
    }
}
