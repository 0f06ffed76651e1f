using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Sollenix.Commons.Lang;

namespace Sollenix.Commons.Network
{
    /// <summary>
    /// Class encapsulates iphlpapi.dll helper functions.
    /// </summary>
    public class IpHelperApi
    {
        #region Constants

        /// <summary>
        /// Long names to be used as "unifying" contants
        /// </summary>
        private const int MAX_ADAPTER_DESCRIPTION_LENGTH = 128;

        /// <summary>
        /// The buffer passed to the function is too small
        /// </summary>
        private const int ERROR_BUFFER_OVERFLOW = 111;

        /// <summary>
        /// Used in many generic api structures
        /// </summary>
        private const int MAX_ADAPTER_NAME_LENGTH = 256;

        /// <summary>
        /// Used in many generic api structures
        /// </summary>
        private const int MAX_ADAPTER_ADDRESS_LENGTH = 8;

        /// <summary>
        /// This network connection has been classified as some other type of network connection.
        /// </summary>
        private const int MIB_IF_TYPE_OTHER = 1;

        /// <summary>
        /// This network connection is an Ethernet connection (802.3 or 802.4).
        /// </summary>
        private const int MIB_IF_TYPE_ETHERNET = 6;

        /// <summary>
        /// This network connection is a token ring connection (802.5).
        /// </summary>
        private const int MIB_IF_TYPE_TOKENRING = 9;

        /// <summary>
        /// This network connection is a Fiber Distributed Data Interface (FDDI) connection.
        /// </summary>
        private const int MIB_IF_TYPE_FDDI = 15;

        /// <summary>
        /// This network connection is a PPP connection.
        /// </summary>
        private const int MIB_IF_TYPE_PPP = 23;

        /// <summary>
        /// This network connection is a software loopback connection.
        /// </summary>
        private const int MIB_IF_TYPE_LOOPBACK = 24;

        /// <summary>
        /// This network connection is a SLIP connection.
        /// </summary>
        private const int MIB_IF_TYPE_SLIP = 28;

        #endregion

        #region Structures

        /// <summary>
        /// The IP_ADDRESS_STRING structure
        /// similar to an IP address and mask pair that is implemented as an array.
        /// </summary>
        private struct IP_ADDRESS_STRING
        {
            /// <summary>
            /// Size = 4 * 4
            /// Char[16]
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Address;
        }

        /// <summary>
        /// The IP_ADDR_STRING structure holds a single IP address.
        /// The members of this structure hold text strings that correspond to the IP address,
        /// the subnet mask for this IP address, and the context information for NTEContextList.
        /// </summary>
        private struct IP_ADDR_STRING
        {
            /// <summary>
            /// The Next
            /// </summary>
            public IntPtr Next;

            /// <summary>
            /// The IpAddress
            /// </summary>
            public IP_ADDRESS_STRING IpAddress;

            /// <summary>
            /// The IpMask
            /// </summary>
            public IP_ADDRESS_STRING IpMask;
            /// <summary>
            /// The Context
            /// </summary>
            public int Context;
        }

        //http://msdn.microsoft.com/en-us/library/aa365917.aspx

        /// <summary>
        /// The IP_ADAPTER_INFO structure
        /// </summary>
        private struct IP_ADAPTER_INFO
        {
            /// <summary>
            /// Contains a pointer to the next adapter in
            /// the linked list or a null pointer if it is the last item in the list.
            /// </summary>
            public IntPtr Next;

            /// <summary>
            /// Not Used: This member is currently unused and is always 0
            /// </summary>
            public int ComboIndex;

            /// <summary>
            /// Contains the name of the adapter. 
            /// This is the name of the connection that can be changed by 
            /// the user to a familiar name such as "Wired Ethernet".
            /// Not: On Windows Vista the machine name is returned instead.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ADAPTER_NAME_LENGTH + 4)]
            public string AdapterName;

            /// <summary>
            /// The AdapterDescription
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ADAPTER_DESCRIPTION_LENGTH + 4)]
            public string AdapterDescription;

            /// <summary>
            /// Contains the number of bytes in the address in the Address member.
            /// </summary>
            public uint AddressLength;

            /// <summary>
            /// Contains the hardware address for the adapter.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_ADAPTER_ADDRESS_LENGTH)]
            public byte[] Address;

            /// <summary>
            /// Contains the adapter index for the adapter.
            /// This member is used with the following functions:
            /// AddIPAddress, DeleteIPAddress, GetInterfaceInfo, and IpRenewAddress.
            /// </summary>
            public int Index;

            /// <summary>
            /// Contains the network connection type for the adapter.
            ///</summary>
            public uint Type;

            /// <summary>
            /// 1 If the DHCP client is enabled.
            /// </summary>
            public uint DhcpEnabled;

            /// <summary>
            /// The current IP address for the adapter
            /// </summary>
            public IntPtr CurrentIpAddress;

            /// <summary>
            /// A single IP address associated with an adapter.
            /// This member  is defined as type IP_ADDR_STRING.
            /// </summary>
            public IP_ADDR_STRING IpAddressList;

            /// <summary>
            /// The IP address of the gateway for this adapter, if any.
            /// </summary>
            public IP_ADDR_STRING GatewayList;

            /// <summary>
            /// The IP address of the DHCP server, if the DHCP client is enabled for this adapter.
            /// </summary>
            public IP_ADDR_STRING DhcpServer;

            /// <summary>
            /// true if the adapter has a Windows Internet Name Services (WINS) server
            /// </summary>
            public bool HaveWins;

            /// <summary>
            /// The IP address of the primary Windows Internet Name Services (WINS) server, if any.
            /// </summary>
            public IP_ADDR_STRING PrimaryWinsServer;

            /// <summary>
            /// The IP address of the secondary WINS server, if any.
            /// </summary>
            public IP_ADDR_STRING SecondaryWinsServer;

            /// <summary>
            /// The number of seconds since the DHCP client obtained the currently active lease information.
            /// </summary>
            public int LeaseObtained;

            /// <summary>
            /// The number of seconds since the DHCP client has an active lease.
            /// </summary>
            public int LeaseExpires;
        }

        #endregion

        #region Api calls

        /// <summary>
        /// The GetAdaptersInfo function retrieves adapter information for the local computer.
        /// This function has been superseded by the GetAdaptersAddresses function.
        /// You can use GetAdaptersAddresses to retrieve the same adapter information as returned by GetAdaptersInfo,
        /// as well as additional adapter information such as IPv6 addresses.
        /// </summary>
        /// <param name="pAdapterInfo">
        /// A pointer to a buffer that receives a linked list of IP_ADAPTER_INFO structures.
        /// The structures in this linked list contain the adapter information.
        /// The buffer must be 4 byte aligned.
        /// </param>
        /// <param name="pBufOutLen">
        /// A pointer to a ULONG variable that specifies the size of the buffer pointed to by the AdapterInfo parameter.
        /// </param>
        /// <returns>
        /// If the function succeeds, the return value is zero.
        /// </returns>
        /// <remarks>
        /// http://msdn.microsoft.com/en-us/library/aa365917.aspx
        /// </remarks>
        [DllImport("iphlpapi.dll", EntryPoint = "GetAdaptersInfo")]
        private static extern int GetAdaptersInfo(IntPtr pAdapterInfo, ref long pBufOutLen);

        #endregion

        /// <summary>
        /// Retruns adaprers information
        /// </summary>
        public static List<AdapterInfo> GetAdapters()
        {
            long structSize = Marshal.SizeOf(typeof(IP_ADAPTER_INFO));
            var pArray = Marshal.AllocHGlobal((int)new IntPtr(structSize));

            var adapters = new List<AdapterInfo>();

            int ret = GetAdaptersInfo(pArray, ref structSize);

            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                // ERROR_BUFFER_OVERFLOW == need more memory
                pArray = Marshal.ReAllocHGlobal(pArray, new IntPtr(structSize));
                // Call the function again
                ret = GetAdaptersInfo(pArray, ref structSize);
            }

            if (ret == 0)
            {
                // Call Succeeded
                var pEntry = pArray;

                do
                {
                    // Retrieve the adapter info from the memory address
                    var entry = (IP_ADAPTER_INFO)Marshal.PtrToStructure(pEntry, (typeof(IP_ADAPTER_INFO)));

                    var adapterInfo = ToAdapterInfo(entry);

                    if (adapterInfo != null)
                    {
                        adapters.Add(adapterInfo);
                    }

                    // Move to next adapter
                    pEntry = entry.Next;
                }
                while (pEntry != IntPtr.Zero);

                Marshal.FreeHGlobal(pArray);
            }
            else
            {
                Marshal.FreeHGlobal(pArray);
                throw new InvalidOperationException("GetAdaptersInfo failed: " + ret);
            }

            return adapters;
        }

        /// <summary>
        /// Maps private API IP_ADAPTER_INFO structure
        /// to publuc AdapterInfo class
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        private static AdapterInfo ToAdapterInfo(IP_ADAPTER_INFO entry)
        {
            try
            {
                var adapterInfo = new AdapterInfo
                {
                    AdapterIndex = entry.Index,
                    AdapterName = entry.AdapterName,
                    AdapterDescription = entry.AdapterDescription,

                    AdapterType = GetAdapterType(entry),

                    MacAddress = GetMacAddress(entry),

                    DhcpEnabled = (entry.DhcpEnabled == 1),

                    IpAddress = entry.IpAddressList.IpAddress.Address,
                    SubnetMask = entry.IpAddressList.IpMask.Address,
                    DefaultGateway = entry.GatewayList.IpAddress.Address,
                    HaveWins = entry.HaveWins
                };

                if (adapterInfo.DhcpEnabled)
                {
                    adapterInfo.DhcpServer = entry.DhcpServer.IpAddress.Address;
                    adapterInfo.LeaseObtained = new DateTime(1970, 1, 1).AddSeconds(entry.LeaseObtained);
                    adapterInfo.LeaseExpires = new DateTime(1970, 1, 1).AddSeconds(entry.LeaseExpires);
                }

                if (adapterInfo.HaveWins)
                {
                    adapterInfo.PrimaryWinsServer = entry.PrimaryWinsServer.IpAddress.Address;
                    adapterInfo.SecondaryWinsServer = entry.SecondaryWinsServer.IpAddress.Address;
                }

                return adapterInfo;
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot cast IP_ADAPTER_INFO to AdapterInfo: {0}", ex);
                return null;
            }
        }

        /// <summary>
        /// Returns adapter type by entry type value
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        private static string GetAdapterType(IP_ADAPTER_INFO entry)
        {
            switch (entry.Type)
            {
                case MIB_IF_TYPE_ETHERNET:
                    return "Ethernet";

                case MIB_IF_TYPE_TOKENRING:
                    return "Token Ring";

                case MIB_IF_TYPE_FDDI:
                    return "FDDI";

                case MIB_IF_TYPE_PPP:
                    return "PPP";

                case MIB_IF_TYPE_LOOPBACK:
                    return "Loopback";

                case MIB_IF_TYPE_SLIP:
                    return "Slip";

                default:
                    return "Other/Unknown";
            }
        }

        /// <summary>
        /// Returns MAC address of adapter
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        private static string GetMacAddress(IP_ADAPTER_INFO entry)
        {
            string tmpString = string.Empty;

            for (var i = 0; i < entry.AddressLength - 1; i++)
            {
                tmpString += $"{entry.Address[i]:X2}-";
            }

            return $"{tmpString}{entry.Address[entry.AddressLength - 1]:X2}";
        }
    }
}
