/*
 * Declares the SollenixCore utility calls used by the proxy: CA certificate creation, PEM
 * conversion and validation, filter-rule inspection, domain and TLS helpers, and host resolution.
 * Two families of calls exist. The AGProxyUtils_ calls work on AGProxyCertKeyPair and property
 * pointers. The agpu_ calls work on ag_buffer pointers. Every string argument goes through
 * ManualStringToPtrMarshaler. Pointer results come back as raw IntPtr, so the caller converts them
 * and owns their release.
 */
using System;
using System.Runtime.InteropServices;
using SolleNix.Utils.Interop;
using Sollenix.Core.AGApi.urlfilter;

// ReSharper disable InconsistentNaming

namespace Sollenix.Core.AGApi
{
    using AG_SOCKADDR = AGCApi.ag_sockaddr;

    public static class AGWinProxyUtilsApi
    {
        /// <summary>
        /// Result of AGProxyUtils_validateCACertAndKey. It is marshalled as its underlying Int32,
        /// and 0 alone means the pair passed.
        /// </summary>
        public enum AGPUCAValidationStatus
        {
            AGCAVS_OK = 0,
            AGCAVS_INVALID_CERT = 1,
            AGCAVS_INVALID_KEY = 2,
            AGCAVS_EXPIRED = 3,
            AGCAVS_KEY_DOES_NOT_MATCH_CERT = 4
        };

        #region External AGApi
        /// <summary>
        /// The one-byte bool return needs the I1 attribute. Without it, the default four-byte BOOL
        /// marshalling would read bytes the native side never set. The same applies to every I1
        /// return below.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern Boolean AGProxyUtils_generateCACertKeyPair (
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string
                commonName,
            IntPtr /* AGProxyCertKeyPair* */ pqKeyPair, IntPtr /* AGWinProxyCertPropPtr* */ pOutProps);
        
        /// <summary>
        /// Both key-pair arguments use the AGProxyCertKeyPair pointer type. The result is a native
        /// char pointer, not a managed string.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr AGProxyUtils_certKeyPairToPem (
            IntPtr /* AGProxyCertKeyPair* */ pqKeyPair,
            IntPtr /* AGProxyCertKeyPair* */ pqCert,
            IntPtr /* *AGWinProxyCertPropPtr */ pqProps);
        
        /// <summary>
        /// Takes the same two pointer kinds that AGProxyUtils_certKeyPairFromPem fills and returns
        /// one AGPUCAValidationStatus code.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern AGPUCAValidationStatus AGProxyUtils_validateCACertAndKey (
            IntPtr /* AGProxyCertKeyPair* */ pqKeyPair, IntPtr /* AGProxyCertKeyPair* */ pqCert);  

        /// <summary>
        /// A single PEM string carrying both key and certificate is parsed into two separate output
        /// pointers.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern Boolean AGProxyUtils_certKeyPairFromPem (
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string
                bufferWithBothKeyAndCert,
            IntPtr /* AGProxyCertKeyPair* */ pqKeyPair, IntPtr /* AGProxyCertKeyPair* */ pqCert);

        /// <summary>
        /// Declared with an IntPtr return. A string return would make the runtime free the native
        /// buffer with CoTaskMemFree.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr /* char* */ AGProxyUtils_certSubjectFromPem([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string buffer);
        
        /// <summary>
        /// Both arguments go through the same custom marshaler, and success is a one-byte bool.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern Boolean AGProxyUtils_storeCert(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string
                certPem,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string
                path);

        /// <summary>
        /// Returns the ag_sockaddr struct by value, through the AG_SOCKADDR alias, for an integer
        /// socket handle.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.Struct)]
        internal static extern AG_SOCKADDR AGProxyUtils_getSocketLocalAddress(int socket);

        /// <summary>
        /// The native 32-bit result is read directly as the urlfilter RuleType enum.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern RuleType AGProxyUtils_getRuleType(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string rule);

        /// <summary>
        /// Returns a one-byte bool for the given rule text.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern Boolean AGProxyUtils_isNetworkRule(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string rule);

        // returned pointer should be freed with cyvinix_free
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr /* char* */ AGProxyUtils_basicWhitelistRuleWithDomain(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string domain);
        
        // returned pointer should be freed with cyvinix_free
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr /* char* */ AGProxyUtils_getWhitelistRuleDomain(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string domain);

        /// <summary>
        /// Returns a one-byte bool for the given rule text.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern Boolean AGProxyUtils_isRuleValid(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string domain);
        
        /// <summary>
        /// Unlike the other string inputs, the name is passed as a raw char pointer. The caller
        /// must allocate it natively and keep it valid for the call.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr /* char* */ AGProxyUtils_getTld1Domain(IntPtr /* char* */ dnsName);

        /// <summary>
        /// Maps an integer TLS version code to a native char pointer.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr /* char* */ AGProxyUtils_tlsVersionCodeToString(int tlsVersionCode);

        /// <summary>
        /// The Int32 status comes back directly. The result argument is a pointer to a pointer, so
        /// the caller passes the address of a pointer slot.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Int32 AGProxyUtils_resolveHost(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string hostname, IntPtr /* struct ag_dns_resolve_result ** */ result);

        /// <summary>
        /// Takes a single-level result pointer, unlike the double pointer that
        /// AGProxyUtils_resolveHost fills.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void AGProxyUtils_freeResolveResultContent(IntPtr /* struct ag_dns_resolve_result * */ result);

        /// <summary>
        /// Takes no arguments and returns nothing.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void AGProxyUtils_flushReachabilityCache();
        // The calls below are named as ProxyUtils calls them (no other binding in the tree does their work).
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void agpu_notify_sys_dns_changed();

        /// <summary>
        /// Fills the ag_buffer with sockaddr_storage records; 0 on success. The records are freed with agpu_free_ips.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Int32 agpu_resolve_host(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string hostname, IntPtr /* ag_buffer* */ result);

        /// <summary>
        /// Expects the same ag_buffer pointer that agpu_resolve_host filled.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void agpu_free_ips(IntPtr /* ag_buffer* */ ips);

        /// <summary>
        /// The cert and key outputs are separate ag_buffer pointers, and success is a one-byte
        /// bool.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern Boolean agpu_generate_cert(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string commonName,
            IntPtr /* ag_buffer* */ cert, IntPtr /* ag_buffer* */ key);

        /// <summary>
        /// Takes the cert and key buffers and a char pointer-to-pointer for an error text. It
        /// returns the PEM as a native char pointer.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr /* char* */ agpu_ptr_to_pem(IntPtr /* ag_buffer* */ cert, IntPtr /* ag_buffer* */ key, IntPtr /* char** */ error);

        /// <summary>
        /// Parses one PEM string into cert and key ag_buffer outputs, with success as a one-byte
        /// bool.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern Boolean agpu_read_ca_cert(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string pem,
            IntPtr /* ag_buffer* */ cert, IntPtr /* ag_buffer* */ key);
#endregion
    }
}
