using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using SolleNix.Utils.Interop;

// ReSharper disable InconsistentNaming

namespace Sollenix.Core.AGApi
{
    public static class AGWinCertificateApi
    {
        /// <summary>
        /// Certificate functions live in a separate native library, not in SollenixCore.
        /// </summary>
        private const string SollenixCoreToolsDllName = "SollenixCoreTools";

        /// <summary>
        /// Written to the pResult location of cyvinix_proxy_cert_is_installed as a 32-bit int; -1 marks
        /// a failed lookup.
        /// </summary>
        public enum AGCIC_RESULT
        {
            AGCICR_ERROR = -1,
            AGCICR_NOT_INSTALLED = 0,
            AGCICR_INSTALLED = 1
        };

        /// <summary>
        /// Numeric codes must match the native library; the FOX codes come from the Firefox/NSS
        /// path and the SYS codes from the system store.
        /// </summary>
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

        /// <summary>
        /// All string fields are raw native pointers that the caller allocates and frees.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct cyvinix_proxy_cert_props
        {
            internal IntPtr Name;

            [NativeType("cyvinix_proxy_cert_props::certData"), MarshalAs(UnmanagedType.Struct)] 
            internal MarshalUtils.ag_buffer certData;

            internal IntPtr SystemStoreName;
            internal IntPtr Subject;
            internal IntPtr FirefoxPassword;
            internal IntPtr NssCertutilPath;
        }

        /// <summary>
        /// Values are sent as I4, so SYSTEM is 0 and FIREFOX is 1.
        /// </summary>
        public enum CYVINIX_PROXY_CERT_STORE
        {
            SYSTEM,
            [Obsolete("Since fox uses the system certificate, we don't need to install the certificate for fox separately.")]
            FIREFOX
        }

        #region External AGApi

        /// <summary>
        /// pProps must point to an unmanaged copy of cyvinix_proxy_cert_props.
        /// </summary>
        [DllImport(SollenixCoreToolsDllName, CallingConvention = CallingConvention.Cdecl)]
        public extern static Int32 cyvinix_proxy_cert_install(
            IntPtr /* *cyvinix_proxy_cert_props */ pProps,
            [MarshalAs(UnmanagedType.I4)] CYVINIX_PROXY_CERT_STORE store
        );

        /// <summary>
        /// This returns UInt32, unlike install, which returns Int32.
        /// </summary>
        [DllImport(SollenixCoreToolsDllName, CallingConvention = CallingConvention.Cdecl)]
        public extern static UInt32 cyvinix_proxy_cert_remove(
            IntPtr /* *cyvinix_proxy_cert_props */ pProps,
            [MarshalAs(UnmanagedType.I4)] CYVINIX_PROXY_CERT_STORE store
        );

        /// <summary>
        /// Calculates cert thumbprint, applies it as search key in a store
        /// </summary>
        /// <param name="pProps">[in] <see cref="cyvinix_proxy_cert_props" /></param>
        /// <param name="store">[in] cert store</param>
        /// <param name="pResult">[out] <see cref="AGCIC_RESULT"/></param>
        /// <returns>error code</returns>
        [DllImport(SollenixCoreToolsDllName, CallingConvention = CallingConvention.Cdecl)]
        public extern static Int32 cyvinix_proxy_cert_is_installed(
            IntPtr /* *cyvinix_proxy_cert_props */ pProps,
            [MarshalAs(UnmanagedType.I4)] CYVINIX_PROXY_CERT_STORE store,
            IntPtr pResult
        );
        #endregion
    }
}
