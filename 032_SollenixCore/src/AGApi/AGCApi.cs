using System;
using System.Runtime.InteropServices;
using SolleNix.Utils.Interop;

// ReSharper disable InconsistentNaming

namespace Sollenix.Core.AGApi
{
    /// <summary>
    /// The common C API of the native core (SollenixCore): its settings, developer flags and
    /// memory release calls, with the structures and enums they pass.
    /// </summary>
    public static class AGCApi
    {
        private const string CoreDllName = "SollenixCore";

        [Flags]
        public enum AGDeveloperModeFlags : uint
        {
            DMF_NONE = 0,
            DMF_CALLBACKS_PROFILING = 1 << 0,
            // Values as the filtering log (031 FilteringLogService) documents them.
            FEATURE_COSMETIC = 1 << 1,
            FEATURE_SCRIPTLET = 1 << 2,
            FEATURE_GENERIC_CSS = 1 << 3,
            // Set by 031 GeneralSettingsService; its value is not in the first commit (appended).
            DisableTlsRevocationChecking = 1 << 4
        }

        public enum AGHardcodedRootCert
        {
            AG_HRC_ROOT = 0
        }

        public enum AGSplitPosition
        {
            AG_SP_SPLIT_ALL,
            AG_SP_SPLIT_SERVER_NAME,
            AG_SP_SPLIT_SERVER_KEY,
            AG_SP_SPLIT_RECORD,
            AG_SP_SPLIT_RANDOMLY,
            AG_SP_SPLIT_DPI
        }

        public enum AGProxyServerStartStatus
        {
            AG_PSS_OK,
            AG_PSS_ERROR,
            AG_PSS_PORT_ALREADY_IN_USE,
            AG_PSS_LISTEN_ACCESS_DENIED,
            AG_PSS_EVENT_LOOP_ERROR,
            AG_PSS_INVALID_CALLER
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct AGProxyServerProperties
        {
            public UInt16 proxyListenPort;
        }

        /// <summary>sockaddr_storage.</summary>
        [StructLayout(LayoutKind.Sequential, Size = 128)]
        public struct ag_sockaddr
        {
            public Int16 family;
        }

        public enum ag_protocol_t
        {
            AG_PROTO_HTTP, AG_PROTO_HTTPS, AG_PROTO_WEBSOCKET, AGPROTO_IQUIC,
            TCP, UDP, HTTP, HTTPS, HTTP2, HTTP3, QUIC, WS, WSS, DNS_UDP
        }

        [Flags]
        public enum AGRequestStatus
        {
            RS_NOT_SET = 0,
            RS_ALLOWED = 1 << 0,
            AG_REQ_ST_BLOCKED = 1 << 1,
            AG_REQ_ST_WHITELISTED = 1 << 2,
            AG_REQ_ST_USER_RULES = 1 << 3,
            AG_REQ_ST_FAILED = 1 << 4,
            AG_REQ_ST_MODIFIED = 1 << 5,
            AG_RS_FILTERED = 1 << 6,
            AG_RS_FILTERED_COSMETIC = 1 << 7,
            AGRS_MASK_FILTERED = AG_REQ_ST_BLOCKED | AG_REQ_ST_MODIFIED | AG_RS_FILTERED | AG_RS_FILTERED_COSMETIC,
            AGRS_MASK_WHITELISTED = AG_REQ_ST_WHITELISTED
        }

        public enum AGFilterAction
        {
            Pass, Filter, FilterBindingOnly, Ignore, Allow, DetachProcess, FILTER_IN_SECURE_MODE, FA_REJECT
        }

        public enum AGModifiedContentReason
        {
            NONE, MODIFIED_BY_REPLACE_RULE, MODIFIED_BY_CSP_RULE, MODIFIED_BY_HLS_RULE, MODIFIED_BY_JSON_PRUNE_RULE,
            MODIFIED_BY_REFERRER_POLICY_RULE, MODIFIED_BY_REMOVE_HEADER_RULE
        }

        public enum AGModifiedMetaReason
        {
            NONE, CSP_HEADER, CSP_HEADER_REPORT_ONLY, COOKIE, BAD_FILTER, PERMISSIONS, REMOVE_PARAM, STEALTH,
            URL_TRANSFORM, XML_PRUNE
        }

        public enum AGRequestBlockedReason
        {
            NONE, BY_RULE, BY_SAFEBROWSING, BY_PARENTAL_CONTROL
        }

        public enum AGRequestFailedReason
        {
            NONE, CONNECTION_ERROR, TIMEOUT, CERTIFICATE_ERROR
        }

        [Flags]
        public enum AGExecutedParentalControlActions
        {
            AG_EPCA_NO_ACTION = 0,
            BLOCK_PORN = 1 << 0,
            BLOCK_GAMBLING = 1 << 1
        }

        [Flags]
        public enum AppliedStealthmodeOption
        {
            NONE = 0
        }

        public enum AGCookieModifierSource
        {
            RULE, STEALTH
        }

        public enum AGCertificateEventType
        {
            AgCetNonEv, AgCetEvIgnored
        }

        public enum AGCertificateEventAction
        {
            Allow, Error
        }

        public enum AGBrowserApiRequestResult
        {
            Success, Error
        }

        public enum AGPFIsFilteredResult
        {
            AGPF_OK, AGPF_BLOCK_RULE, AGPF_MALFORMED_URL, AGPF_INVALID_ARGUMENT, ResultError
        }

        public enum AGPFCertResult
        {
            AGPF_CERT_OK, AGPF_CERT_ERROR
        }

        public enum AGPSCHttpsFilteringMode
        {
            Default, All, None
        }

        public enum AGPSCOutboundProxyMode
        {
            None, Http, Socks4, Socks5
        }

        public enum AGCFakeDnsResult
        {
            ACFD_OK, ACFD_ERROR
        }

        public enum AGFilteringLogActionCode
        {
            AG_FLA_NONE, AG_FLA_BLOCK, AG_FLA_UNBLOCK
        }

        [Flags]
        public enum AGRuleGenerationOptions : uint
        {
            NONE = 0
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct AGDefaultFilteringSettings
        {
            internal Int32 BlockedStatusCode;
            [ManualMarshalPtrToString] internal IntPtr BlockedStatusDescription;
            [ManualMarshalPtrToString] internal IntPtr DefaultHiddenIp;
            internal Int32 DefaultFirstPartyCookiesTtlMin;
            internal Int32 DefaultThirdPartyCookiesTtlMin;
            internal UInt32 DefaultSafebrowsingCacheEntryTimeoutSec;
            internal UInt32 DefaultSafebrowsingBackOffTimeoutSec;
            [ManualMarshalPtrToString] internal IntPtr DefaultSafebrowsingDnsApiHost;
            [ManualMarshalPtrToString] internal IntPtr DefaultSafebrowsingV2ApiHost;
            [ManualMarshalPtrToString] internal IntPtr DefaultInjectionsHost;
            [ManualMarshalPtrToString] internal IntPtr DefaultAltInjectionsHost;
            [ManualMarshalPtrToString] internal IntPtr FeedbackUrl;
            [ManualMarshalPtrToString] internal IntPtr ManualProxyAppName;
            [ManualMarshalPtrToString] internal IntPtr CertificatesCacheSubdir;
            internal MarshalUtils.ag_buffer HardcodedLocalApiIps; // sockaddr list
            [MarshalAs(UnmanagedType.I1)] internal bool CompressHttpBody;
            internal UInt32 ClientHelloSplitFragmentSize;
            internal AGSplitPosition ClientHelloSplitStrategy;
            internal UInt32 HttpSplitFragmentSize;
            internal UInt32 SplitDelayMs;
            [MarshalAs(UnmanagedType.I1)] internal bool EnableTls13;
            [MarshalAs(UnmanagedType.I1)] internal bool HttpSpaceJugglingEnabled;
            [MarshalAs(UnmanagedType.I1)] internal bool IncreaseFirstPacketSizeEnabled;
            [MarshalAs(UnmanagedType.I1)] internal bool OcspCheckEnabled;
            [MarshalAs(UnmanagedType.I1)] internal bool FilterSecureDns;
            [MarshalAs(UnmanagedType.I1)] internal bool FilterSecureDnsTransparently;
            [MarshalAs(UnmanagedType.I1)] internal bool EnforceCertificateTransparency;
            [MarshalAs(UnmanagedType.I1)] internal bool EnableEch;
            [MarshalAs(UnmanagedType.I1)] internal bool KeepAliveEnabled;
            internal Int32 KeepAliveIntervalSecs;
            internal Int32 KeepAliveTimeoutSecs;
            internal IntPtr FilterPreprocessingDefines; // const char** (null-terminated list)
            [MarshalAs(UnmanagedType.I1)] internal bool Http3FilteringEnabled;
            [MarshalAs(UnmanagedType.I1)] internal bool FilterDnsTransparently;
            [ManualMarshalPtrToString] internal IntPtr CrliteRecordsUrl;
            [ManualMarshalPtrToString] internal IntPtr CrliteAttachmentsUrl;
            [ManualMarshalPtrToString] internal IntPtr CrliteChannel;
            [MarshalAs(UnmanagedType.I1)] internal bool EnableCrlite;
            [MarshalAs(UnmanagedType.I1)] internal bool EnableSafeBrowsingV2;
        }

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void agc_get_default_filtering_settings(IntPtr /* AGDefaultFilteringSettings* */ settings);

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void agc_set_developer_mode_flags(UInt32 flags);

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt32 agc_get_developer_mode_flags();

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt64 agc_huge_callbacks_threshold_ns();

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr agc_get_hardcoded_root_cert_alias(AGHardcodedRootCert cert);

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void agc_free(IntPtr ptr);

        /// <summary>
        /// Tells the core that the system DNS servers changed (ProxyUtils.DnsChangedNotify).
        /// </summary>
        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void agc_notify_sys_dns_changed();

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void agc_free_buffer(IntPtr /* ag_buffer* */ buffer);

        #region Fake DNS

        /// <summary>Creates the core's fake DNS server on the UDP port (0: any free port).</summary>
        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern AGCFakeDnsResult agcfd_create(UInt32 port, out IntPtr fakeDns);

        /// <summary>The UDP port the fake DNS server listens on.</summary>
        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt32 agcfd_get_listen_port(IntPtr fakeDns);

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void agcfd_free(IntPtr fakeDns);

        #endregion

        #region Userscripts GM storage

        public enum AGBGMResult
        {
            OK = 0,
            NO_KEY_IN_DB = 1,
            ERROR = 2
        }

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern AGBGMResult agc_userscript_get_property(
            [MarshalAs(UnmanagedType.LPUTF8Str)] string userscriptName,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string propertyName,
            IntPtr /* ag_buffer* */ outValue);

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern AGBGMResult agc_userscript_set_property(
            [MarshalAs(UnmanagedType.LPUTF8Str)] string userscriptName,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string propertyName,
            IntPtr /* const ag_buffer* */ value);

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern AGBGMResult agc_userscript_delete_property(
            [MarshalAs(UnmanagedType.LPUTF8Str)] string userscriptName,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string propertyName);

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern AGBGMResult agc_userscript_delete_all_values(
            [MarshalAs(UnmanagedType.LPUTF8Str)] string userscriptName);

        /// <summary>Fills the ag_buffer with a names handle (data) and their count (size).</summary>
        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern AGBGMResult agc_userscript_get_names(IntPtr /* ag_buffer* */ outNames);

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void agc_userscript_get_name(IntPtr /* const ag_buffer* */ names, UInt32 index, IntPtr /* ag_buffer* */ outName);

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void agc_userscript_deinit_names(IntPtr /* ag_buffer* */ names);

        /// <summary>Fills the ag_buffer with a values handle (data) and their count (size).</summary>
        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern AGBGMResult agc_userscript_get_values(
            [MarshalAs(UnmanagedType.LPUTF8Str)] string userscriptName,
            IntPtr /* ag_buffer* */ outValues);

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void agc_userscript_get_nth_value(IntPtr /* const ag_buffer* */ values, UInt32 index, IntPtr /* ag_buffer* */ outName, IntPtr /* ag_buffer* */ outValue);

        [DllImport(CoreDllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void agc_userscript_deinit_values(IntPtr /* ag_buffer* */ values);

        #endregion

        /// <summary>
        /// Checks that the core library exports every function declared here; throws
        /// <see cref="InvalidOperationException"/> naming the first one it lacks.
        /// </summary>
        public static void ValidateApi()
        {
            using (var library = new DynamicDllFunctions(CoreDllName))
            {
                foreach (var method in typeof(AGCApi).GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
                {
                    var import = (DllImportAttribute)Attribute.GetCustomAttribute(method, typeof(DllImportAttribute));
                    if (import != null)
                    {
                        library.GetDelegate<Action>(import.EntryPoint ?? method.Name);
                    }
                }
            }
        }
    }
}
