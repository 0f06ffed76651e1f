using System;
using System.Runtime.InteropServices;
using SolleNix.Utils.Interop;

// ReSharper disable InconsistentNaming

namespace Sollenix.Core.AGApi
{
    using MarshalUtils = SolleNix.Utils.Interop.MarshalUtils;

    public static class AGCoreApi
    {
        #region External AGApi
        /// <summary>
        /// The config struct, and every string it points to, must stay in unmanaged memory for the
        /// whole call, because each field is a raw pointer rather than a marshalled string.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Int32 cyvinix_corelibs_init(IntPtr /* *AGCoreConfig */ config);

        /// <summary>
        /// Call this once for each successful cyvinix_corelibs_init, after every proxy built on the
        /// core libraries has been closed.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void cyvinix_corelibs_deinit();

        /// <summary>
        /// The returned struct holds native string pointers, which are read through
        /// ManualMarshalPtrToString; the caller does not own this memory.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr /* AGCoreVersions* */ cyvinix_corelibs_versions();
        #endregion

        #region Auxillary types
        /// <summary>
        /// Field order and widths must match the native layout exactly, because Sequential layout
        /// copies the struct field by field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct AGCoreConfig
        {
            [ManualMarshalPtrToString]
            internal IntPtr CorelibsDirectory; // [in] This directory (w/o trailing backslash) will be used to search sollenix corelibs
            [ManualMarshalPtrToString]
            internal IntPtr AppName; // [optionally] Product identifier which is used in the user agent of HTTP requests.
            [ManualMarshalPtrToString]
            internal IntPtr AppVersion; // [optionally] App full version (major.minor platform_id).

            // Version channels supported by SolleNix desktop app update client
            [MarshalAs(UnmanagedType.I4)]
            internal AGAppUpdateChannel appUpdateChannel;

            /// <summary>
            /// I1 marshals the Boolean as one byte, which matches a C bool; the default four-byte
            /// BOOL would shift every later field.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)]
            internal Boolean SafebrowsingV2Enabled; // [optionally] enables SafebrowsingV2

            [MarshalAs(UnmanagedType.I1)]
            internal Boolean CrliteEnabled; // [optionally] enables CRLite processing
                                            
            /// <summary>
            /// The overrides are embedded by value, so a zero-filled struct is the "use defaults"
            /// form for each field.
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            internal AGCoreDefaultOverrides overrides;// [optional] Can override core default behaviour.
                                                        // Pass null to get default values.
                                                        // Pass non-null zero-filled structure to use default value for a particular field
        };

        [StructLayout(LayoutKind.Sequential)]
        internal struct AGCoreDefaultOverrides
        {
            [ManualMarshalPtrToString]
            internal IntPtr InjectionsHost; // sent messages will contain theses hosts
            [MarshalAs(UnmanagedType.Struct), NativeType("AGCoreDefaultOverrides::HostIps")]
            internal MarshalUtils.ag_buffer injectionsHostIps; // InjectionsHost ip-addresses. A comma-delimited list is allowed.

            [ManualMarshalPtrToString]
            internal IntPtr AltInjectionsHost;

            /// <summary>
            /// U8 keeps the native 64-bit width; zero-filled means the core default applies.
            /// </summary>
            [MarshalAs(UnmanagedType.U8)]
            internal UInt64 SafebrowsingCacheEntryTimeoutSeconds;
            [MarshalAs(UnmanagedType.U8)]
            internal UInt64 SafebrowsingBackoffTimeoutSeconds;

            [ManualMarshalPtrToString]
            internal IntPtr SafebrowsingDnsApiHost;
            [ManualMarshalPtrToString]
            internal IntPtr SafebrowsingV2ApiHost;

            [ManualMarshalPtrToString]
            internal IntPtr CrliteRecordsUrl; // endpoint for downloading Certificate Revocation lists

            [ManualMarshalPtrToString]
            internal IntPtr CrliteAttachmentsUrl; // endpoint for downloading Certificate Revocation lists (full database)

            [ManualMarshalPtrToString]
            internal IntPtr CrliteChannel; // release, beta or nightly build
        };

        /// <summary>
        /// Marshalled as I4, so the numeric values must stay in step with the native enum.
        /// </summary>
        public enum AGAppUpdateChannel
        {
            AG_CHANNEL_RELEASE = 0, 
            AG_CHANNEL_BETA = 1, 
            AG_CHANNEL_NIGHTLY = 2,
        };

        /// <summary>
        /// Read-only view of the pointer returned by cyvinix_corelibs_versions; every field is a char
        /// pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct AGCoreVersions
        {
            [ManualMarshalPtrToString]
            internal IntPtr Core;
            [ManualMarshalPtrToString]
            internal IntPtr ContentScript;
            [ManualMarshalPtrToString]
            internal IntPtr ExtendedCss;
            [ManualMarshalPtrToString]
            internal IntPtr StealthScript;
            [ManualMarshalPtrToString]
            internal IntPtr UserScriptWrapper;
            [ManualMarshalPtrToString]
            internal IntPtr ScriptletsLibrary;
            [ManualMarshalPtrToString]
            internal IntPtr AdBlockedPage;
        };
        #endregion
    }
}
