using System;
using System.Runtime.InteropServices;
using SolleNix.Utils.Interop;

// ReSharper disable InconsistentNaming

namespace Sollenix.Core.AGApi
{
    using MarshalUtils = SolleNix.Utils.Interop.MarshalUtils;
            
    /// <summary>
    /// Proxy lifecycle: create, then prepare for reconfig and reconfig filtering, then start, and
    /// finally close.
    /// </summary>
    public static class AGWinProxyServerApi
    {
        public enum AGPC_RESULT
        {
            AGPCR_SUCCESS = 0,
            AGPCR_FOX_NO_DB = 1, // db is not found or unavailable
            AGPCR_FOX_TMPFILE = 2, // unable to store cert to tmp file
            AGPCR_FOX_NSS_EXEC = 3, // nss util failed
            AGPCR_FOX_NSS_CODE = 4, // nss util returned non-zero code
            AGPCR_SYS_OPEN_STORE = 5, // unable to open certificate store error
            AGPCR_SYS_NO_CERT = 6, // no such cert in the system store
            AGPCR_SYS_DEL_CERT = 7, // deleting certificate error
            AGPCR_SYS_ADD_CERT = 8, // adding certificate error
            AGPCR_NOT_IMPLEMENTED = 9, // near future nss util adding might not be implemented
            AGPCR_BAD_DATA = 10
        };

        public enum AGCIC_RESULT
        {
            AGCICR_ERROR = -1,
            AGCICR_NOT_INSTALLED = 0,
            AGCICR_INSTALLED = 1
        };

        public enum CYVINIX_PROXY_CERT_STORE
        {
            SYSTEM, FIREFOX,
            /// <summary>
            /// All stores: 031 CertificateService skips it when it installs into each store; its native value is
            /// not in the first commit (the next free one).
            /// </summary>
            CYVINIX_PCS_ANY
        }

        /// <summary>
        /// Settings handed to cyvinix_proxy_create, from the scalar members of ProxyServerConfiguration.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct cyvinix_proxy_settings
        {
            [MarshalAs(UnmanagedType.LPStr)] internal string listen_address;
            internal Int32 listen_port;
            internal Int32 num_threads;
            internal Int32 local_api_server_port;
            internal Int32 manual_proxy_port;
            internal Int32 local_dns_proxy_tcp_port;
            [MarshalAs(UnmanagedType.I1)] internal bool filter_dns_transparently;
        }

        #region External AGApi
        /// <summary>
        /// Both settings and callbacks are native pointers; any callback delegates must outlive the
        /// proxy.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr /* struct cyvinix_proxy* */ cyvinix_proxy_create(IntPtr /* struct cyvinix_proxy_settings* */ proxySettings, IntPtr /* struct AGProxyCallbacks * */ proxyCallbacks);

        // these methods below should be invoked right after the "cyvinix_proxy_create" call, since other ones are assuming that proxy has been created and initialized
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Int32 /* AGCResponse */ cyvinix_proxy_prepare_for_reconfig(IntPtr /* struct cyvinix_proxy * */ proxy);

        /// <summary>
        /// filtersParams must stay in unmanaged memory for the whole call.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Int32 /* AGCResponse */ cyvinix_proxy_reconfig_filtering(IntPtr /* struct cyvinix_proxy * */ proxy, IntPtr /* filters params*/ filtersParams);

        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern AGCApi.AGProxyServerStartStatus cyvinix_proxy_start(IntPtr /* struct cyvinix_proxy* */ proxy);

        /// <summary>
        /// After this call the proxy handle must not be passed to any other function.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void cyvinix_proxy_close(IntPtr /* struct cyvinix_proxy * */ proxy);

        /// <summary>
        /// Get Data from proxy
        /// </summary>
        /// <param name="proxy">proxy</param>
        /// <param name="proxyValues">ref to <see cref="AGProxyApi.AgProxyValues"/></param>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void cyvinix_proxy_properties(IntPtr /* struct cyvinix_proxy * */ proxy, IntPtr /* struct struct CyviNixProxyValues *  */ proxyValues);

        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void cyvinix_invoke_crash();

        /// <summary>
        /// I8 sends the 64-bit id at full width; the reply buffer is read during the call.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void cyvinix_proxy_handle_dns_message(
            IntPtr /* struct cyvinix_proxy * */ proxy,
            [MarshalAs(UnmanagedType.I8)] UInt64 id, 
            [MarshalAs(UnmanagedType.U2)] UInt16 flags, // false = failure, true = normal returned packet
            [MarshalAs(UnmanagedType.Struct)] MarshalUtils.ag_buffer reply
        );        
#endregion
    }
}
