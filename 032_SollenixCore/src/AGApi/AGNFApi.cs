using System;
using Sollenix.Core.Api.Driver;
using System.Runtime.InteropServices;

namespace Sollenix.Core.AGApi
{
    /// <summary>
    /// NF Api - Class for work with network filter functions of SollenixCore.dll
    /// Wrapper by Interop for functions and constants
    /// </summary>
    public class AGNFApi
    {
        #region Interop calls
        /// <summary>
        /// Retrieves the calling thread's last-error code value.
        /// </summary>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        internal static extern uint GetLastError();

        /// <summary>
        /// Performs reset of all rules and internal objects
        /// Updates driver config to memory
        /// </summary>
        /// <param name="pDriverConfig">Driver config</param>
        /// <param name="rulesPath">Rules path</param>
        /// <param name="truncatedHostsRulesPath">Truncated hosts rules path</param>
        /// <returns>Result to initialize NetFilter</returns>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern NF_STATUS nf_initAG(IntPtr pDriverConfig, string rulesPath, string truncatedHostsRulesPath);

        /// <summary>
        /// The argument order and widths must match the native signature exactly. originalServers
        /// points to originalServersCount elements, so a count of zero should come with a pointer
        /// that is never dereferenced. Ports are 16-bit, from 0 to 65535, and the process id is
        /// passed as 8 bytes.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void AGNFHandlerSetOptions(
            DriverMode driverMode,
            IntPtr originalServers,
            int originalServersCount,
            ushort udpDnsServerPort,
            ushort tcpDnsServerPort,
            ushort tlsDnsServerPort,
            ulong currentProcessId);

        /// <summary>
        /// I1 marshals the bool as a single byte. The default would be a 4-byte Win32 BOOL, which
        /// would misread the argument under Cdecl.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void AGNFHandlerSetLocalApiRedirected([MarshalAs(UnmanagedType.I1)] bool redirected);

        /// <summary>
        /// Passed as a single byte for the same reason as the redirect flag above.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void AGNFHandlerSetWarpDnsWorkaround([MarshalAs(UnmanagedType.I1)] bool enabled);

        // Driver calls of the network filter API library (SollenixNetApi) that DriverApi makes; not in the first commit.
        [DllImport("SollenixNetApi", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void nf_free();

        [DllImport("SollenixNetApi", CallingConvention = CallingConvention.Cdecl)]
        internal static extern NF_STATUS nf_deleteRules();

        [DllImport("SollenixNetApi", CallingConvention = CallingConvention.Cdecl)]
        internal static extern NF_STATUS nf_addRuleEx(ref NF_RULE_EX pRule, int toHead);

        [DllImport("SollenixNetApi", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint nf_setTCPTimeout(uint timeout);
        #endregion

        #region Consts

        /// <summary>
        /// Network filter network address length constants
        /// </summary>
        public enum NF_CONSTS
        {
            /// <summary>
            /// Max string address length
            /// </summary>
            NF_MAX_ADDRESS_LENGTH = 28, // INET6_ADDRSTRLEN(28) | INET_ADDRSTRLEN(16)

            /// <summary>
            /// Max ip address length
            /// </summary>
            NF_MAX_IP_ADDRESS_LENGTH = 16, // IPv6(16) | IPv4(4)

            /// <summary>
            /// Max process name length
            /// </summary>
            NF_MAX_PROCESS_NAME_LENGTH = 260 // MAX_PATH(260)
        }

        /// <summary>
        /// Filter direction flags 
        /// </summary>
        public enum NF_DIRECTION
        {
            /// <summary>
            /// Incoming packet
            /// </summary>
            NF_D_IN = 1,

            /// <summary>
            /// Outgoing packet
            /// </summary>
            NF_D_OUT = 0x02,

            /// <summary>
            /// Bidirectional packet
            /// </summary>
            NF_D_BOTH = 0x03
        }

        /// <summary>
        /// Filtering flags
        /// </summary>
        [Flags]
        public enum NF_FILTERING_FLAG
        {
            /// <summary>
            /// Allow traffic
            /// </summary>
            NF_ALLOW = 0,

            /// <summary>
            /// Block traffic
            /// </summary>
            NF_BLOCK = 0x01,

            /// <summary>
            /// Filter traffic
            /// </summary>
            NF_FILTER = 0x02,

            /// <summary>
            /// Suspend reading from socket
            /// </summary>
            NF_SUSPENDED = 0x04,

            /// <summary>
            /// Activate offline mode
            /// </summary>
            NF_OFFLINE = 0x08,

            /// <summary>
            /// Indicates all connect requests
            /// </summary>
            NF_INDICATE_CONNECT_REQUESTS = 0x10,

            /// <summary>
            /// Disables redirect protection
            /// </summary>
            NF_DISABLE_REDIRECT_PROTECTION = 0x20,

            /// <summary>
            /// Pends connect requests
            /// </summary>
            NF_PEND_CONNECT_REQUEST = 0x40,

            /// <summary>
            /// Filter traffic uses IP
            /// </summary>
            NF_FILTER_AS_IP_PACKETS = 0x80,

            /// <summary>
            /// Read-only filtering
            /// </summary>
            NF_READONLY = 0x0100,

            /// <summary>
            /// Flow control
            /// </summary>
            NF_CONTROL_FLOW = 0x0200,

            /// <summary>
            /// Enables redirect filter
            /// </summary>
            NF_REDIRECT = 0x0400
        }

        /// <summary>
        /// AGNFApi flags
        /// </summary>
        internal enum NF_FLAGS
        {
            /// <summary>
            /// NFF_NONE is zero, so it leaves any combination unchanged.
            /// </summary>
            NFF_NONE = 0x00000000,
            /// <summary>
            /// The values are separate bits and are meant to be combined with bitwise OR. For
            /// example, 0x1 | 0x4 gives 0x5, which keeps Teredo and skips the antivirus exceptions.
            /// </summary>
            NFF_DONT_DISABLE_TEREDO = 0x0000001,
            NFF_DONT_DISABLE_TCP_OFFLOADING = 0x0000002,
            NFF_DONT_ADD_ANTIVIRUS_EXCEPTIONS = 0x00000004
        }

        /// <summary>
        /// Network filter port range
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        internal struct NF_PORT_RANGE
        {
            /// <summary>
            /// Port range low value
            /// </summary>
            private ushort valueLow;

            /// <summary>
            /// Port range high value
            /// </summary>
            private ushort valueHigh;
        }

        #region Structs

        /// <summary>
        /// Network filter rule extended implementation
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct NF_RULE_EX
        {
            /// <summary>
            /// Network rule protocol
            /// Using IANA protocol numbers
            /// </summary>
            internal int protocol;

            /// <summary>
            /// Determines network rule process ID
            /// </summary>
            internal uint processId;

            /// <summary>
            /// Determines the network rule direction
            /// </summary>
            internal byte direction;

            /// <summary>
            /// Determines local rule port
            /// </summary>
            internal ushort localPort;

            /// <summary>
            /// Determines remote rule port
            /// </summary>
            internal ushort remotePort;

            /// <summary>
            /// Determines IP family
            /// </summary>
            internal ushort ip_family;

            /// <summary>
            /// Local IP address byte placeholder
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)NF_CONSTS.NF_MAX_IP_ADDRESS_LENGTH)]
            internal byte[] localIpAddress;

            /// <summary>
            /// Local IP address mask byte placeholder
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)NF_CONSTS.NF_MAX_IP_ADDRESS_LENGTH)]
            internal byte[] localIpAddressMask;

            /// <summary>
            /// Remote IP address byte placeholder
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)NF_CONSTS.NF_MAX_IP_ADDRESS_LENGTH)]
            internal byte[] remoteIpAddress;

            /// <summary>
            /// Remote IP address mask byte placeholder
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)NF_CONSTS.NF_MAX_IP_ADDRESS_LENGTH)]
            internal byte[] remoteIpAddressMask;

            /// <summary>
            /// Determines network rule filtering flag
            /// </summary>
            internal uint filteringFlag;

            /// <summary>
            /// Determines network rule process name
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)NF_CONSTS.NF_MAX_PROCESS_NAME_LENGTH)]
            internal string processName;

            /// <summary>
            /// Determines network rule local port range
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            internal NF_PORT_RANGE localPortRange;

            /// <summary>
            /// Determines network rule remote port range
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            internal NF_PORT_RANGE remotePortRange;

            /// <summary>
            /// Redirect network address - Byte placeholder
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)NF_CONSTS.NF_MAX_ADDRESS_LENGTH)]
            internal byte[] redirectTo;

            /// <summary>
            /// Local proxy process ID
            /// </summary>
            internal uint localProxyProcessId;
        }
        #endregion

        /// <summary>
        /// API calls status
        /// </summary>
        public enum NF_STATUS
        {
            /// <summary>
            /// The API call was successful
            /// </summary>
            NF_STATUS_SUCCESS = 0,

            /// <summary>
            /// An undefined API call error
            /// </summary>
            NF_STATUS_FAIL = -1,

            /// <summary>
            /// Endpoint ID is invalid
            /// </summary>
            NF_STATUS_INVALID_ENDPOINT_ID = -2,

            /// <summary>
            /// The API is not initialized
            /// </summary>
            NF_STATUS_NOT_INITIALIZED = -3,

            /// <summary>
            /// An unknown error occured during API call
            /// </summary>
            NF_STATUS_IO_ERROR = -4,

            /// <summary>
            /// In order to apply user queries, reboot is required
            /// </summary>
            NF_STATUS_REBOOT_REQUIRED = -5,

            /// <summary>
            /// Calling operation failed
            /// </summary>
            NF_STATUS_CALLER_FAIL = -6
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clear function for AGNFApi
        /// </summary>
        internal static void NF_Clear()
        {
            // Not implemented
        }

        /// <summary>
        /// Returns current state of filtering engine
        /// </summary>
        /// <returns>Returns current state of filtering engine</returns>
        internal static NF_STATUS NF_GetLastState()
        {
            // Not implemented
            return NF_STATUS.NF_STATUS_FAIL;
        }

        /// <summary>
        /// Adds rule to network filtering engine
        /// </summary>
        /// <param name="pRule">Network extended rule object</param>
        /// <param name="bToTop"></param>
        /// <returns>Returns the API call status</returns>
        internal static NF_STATUS NF_AddRuleEx(ref NF_RULE_EX pRule, int bToTop)
        {
            // Not implemented
            return NF_STATUS.NF_STATUS_FAIL;
        }

        /// <summary>
        /// Add process exclusion
        /// </summary>
        /// <param name="processName">Process name pointer</param>
        /// <param name="bUnique"></param>
        /// <returns>Returns the API call status</returns>
        internal static NF_STATUS NF_AddProcessExclusion(IntPtr processName, int bUnique)
        {
            // Not implemented
            return NF_STATUS.NF_STATUS_FAIL;
        }

        /// <summary>
        /// Sets last windows OS error
        /// </summary>
        /// <param name="dwLastError">Windows OS Error code</param>
        /// <returns>Error as unsigned integer</returns>
        internal static uint NF_SetLastWindowsError(uint dwLastError)
        {
            // Not implemented
            return 0;
        }

        /// <summary>
        /// Opens process by process id
        /// </summary>
        /// <param name="dwPid">Process id</param>
        /// <param name="path"></param>
        /// <param name="pathSize">The size of path</param>
        /// <returns>Returns status for operation call</returns>
        internal static bool NF_OpenProcess(uint dwPid, IntPtr path, int pathSize)
        {
            // Not implemented
            return false;
        }

        /// <summary>
        /// Extended Network filter rule sizes
        /// </summary>
        /// <param name="rule">Network filter rule extended object</param>
        internal static void NfRuleExSizesInit(ref NF_RULE_EX rule)
        {
            // IP addresses
            Init(ref rule.localIpAddress, (int)NF_CONSTS.NF_MAX_IP_ADDRESS_LENGTH);
            // Every ByValArray field must hold at least SizeConst elements before marshaling. A
            // null or shorter array makes the marshaler fail or pad differently than expected.
            Init(ref rule.localIpAddressMask, (int)NF_CONSTS.NF_MAX_IP_ADDRESS_LENGTH);
            Init(ref rule.remoteIpAddress, (int)NF_CONSTS.NF_MAX_IP_ADDRESS_LENGTH);
            Init(ref rule.remoteIpAddressMask, (int)NF_CONSTS.NF_MAX_IP_ADDRESS_LENGTH);

            // redirectTo
            Init(ref rule.redirectTo, (int)NF_CONSTS.NF_MAX_ADDRESS_LENGTH);
        }

        /// <summary>
        /// Ensures the byte array has at least the given size
        /// </summary>
        /// <param name="data">Network rule extended byte array child property</param>
        /// <param name="size">Extended byte array maximum size</param>
        private static void Init(ref byte[] data, int size)
        {
            // A null field, which is the default for a new struct, gets a fresh zeroed array of
            // exactly the required size.
            if (data == null)
            {
                // The new array is all zeros. For address fields this means an unspecified address
                // and mask until the fields are filled in.
                data = new byte[size];
                // Returning here skips the length check, since the new array already has the exact
                // size.
                return;
            }

            // Longer arrays are left untouched. The marshaler then copies only the first SizeConst
            // bytes, so extra bytes never reach native code.
            if (data.Length < size)
            {
                // Array.Resize keeps the existing bytes and zero-fills the tail. For example, a
                // 4-byte IPv4 address grows to 16 bytes with 12 trailing zeros.
                Array.Resize(ref data, size);
            }
        }
        #endregion
    }
}
