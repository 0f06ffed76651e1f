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
            DMF_CALLBACKS_PROFILING = 1 << 0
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
    }
}
