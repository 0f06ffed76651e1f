using System;
using System.Runtime.InteropServices;
using SolleNix.Utils.Interop;

using Sollenix.Core.Common.Helpers;
using SolleNix.Utils.Logging;

namespace Sollenix.Core.Tools.Certificate
{
    /// <summary>
    /// Binds the three native certificate functions once, when the class is first touched; if the
    /// helper library or a function is missing, the static constructor throws and every later use
    /// of the class fails with TypeInitializationException.
    /// </summary>
    internal class AGWinCertificateApi
    {
        /// <summary>
        /// Load 32-bit version of tools dll if we are on 32-bit system
        /// Load 64-bit version of tools dll if we are on 64-bit system
        /// </summary>
        internal static string CertUtilDllName => Environment.Is64BitOperatingSystem ? WIN64_CERT_UTIL_DLL_NAME : WIN32_CERT_UTIL_DLL_NAME;

        /// <summary>
        /// Inner DLL name in win-x86|x64 folder
        /// </summary>
        private const string WIN32_CERT_UTIL_DLL_NAME = "SollenixCoreTools.dll";

        /// <summary>
        /// Inner DLL name in win-x64 folder
        /// </summary>
        private const string WIN64_CERT_UTIL_DLL_NAME = "SollenixCoreTools64.dll";

        /// <summary>
        /// Proxy certificate install function name
        /// </summary>
        private const string CERT_INSTALL_FUNCTION_NAME = "cyvinix_proxy_cert_install";

        /// <summary>
        /// Proxy certificate uninstall function name
        /// </summary>
        private const string CERT_UNINSTALL_FUNCTION_NAME = "cyvinix_proxy_cert_remove";

        /// <summary>
        /// Proxy certificate "is installed" check function name
        /// </summary>
        private const string CERT_IS_INSTALLED_FUNCTION_NAME = "cyvinix_proxy_cert_is_installed";

        internal static CyvinixProxyCertInstallDelegate CyvinixProxyCertInstall { get; private set; }

        internal static CyvinixProxyCertRemoveDelegate CyvinixProxyCertRemove { get; private set; }

        internal static CyvinixProxyCertIsInstalledDelegate CyvinixProxyCertIsInstalled { get; private set; }

        static AGWinCertificateApi()
        {
            Logger.Info("Start initializing the certificate API");

            // The name is resolved by bitness, so a 32-bit process on a 64-bit system still asks
            // for the 64-bit library.
            var dllFunctions = new DynamicDllFunctions(CertUtilDllName);

            // It will throw meaningful exception in a case when some function is not found
            CyvinixProxyCertInstall = dllFunctions.GetDelegate<CyvinixProxyCertInstallDelegate>(CERT_INSTALL_FUNCTION_NAME);
            CyvinixProxyCertRemove = dllFunctions.GetDelegate<CyvinixProxyCertRemoveDelegate>(CERT_UNINSTALL_FUNCTION_NAME);
            CyvinixProxyCertIsInstalled = dllFunctions.GetDelegate<CyvinixProxyCertIsInstalledDelegate>(CERT_IS_INSTALLED_FUNCTION_NAME);

            Logger.Info("The certificate API has been initialized successfully");
        }

        /// <summary>
        /// Passed as a 4-byte int, so the numeric values must match what the helper expects.
        /// </summary>
        internal enum CYVINIX_PROXY_CERT_STORE
        {
            SYSTEM = 0, // Win system root certificate store
            FIREFOX = 1 // NSS (e.g. Firefox) certificate database
        }

        internal enum AGCIC_RESULT
        {
            AGCICR_ERROR      = -1,
            AGCICR_NOT_INSTALLED =  0,
            AGCICR_INSTALLED     =  1
        }

        /// <summary>
        /// Values are implicit and consecutive from zero, so their order must stay in step with the
        /// native codes.
        /// </summary>
        internal enum AGPC_RESULT
        {
	        AGPCR_SUCCESS = 0,

	        AGPCR_FOX_NO_DB,
	        AGPCR_FOX_TMPFILE,
	        AGPCR_FOX_NSS_EXEC,
	        AGPCR_FOX_NSS_CODE,

	        AGPCR_SYS_OPEN_STORE,
	        AGPCR_SYS_NO_CERT,
	        AGPCR_SYS_DEL_CERT,
	        AGPCR_SYS_ADD_CERT,

	        AGPCR_NOT_IMPLEMENTED,	/* NIY or Not Implemented */
	        AGPCR_BAD_DATA,			/* Data validation error */
        }

        /// <summary>
        /// Field order must match the native struct exactly, because the helper reads it by
        /// position; reordering or inserting a field breaks every call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 0)]
        internal struct cyvinix_proxy_cert_props
        {
            /// <summary>
            /// All string fields are pointers to UTF-8 buffers owned by the caller, which frees
            /// them after the native call returns.
            /// </summary>
            internal IntPtr Name;            // utf8 string
            [MarshalAs(UnmanagedType.Struct)]
            internal MarshalUtils.ag_buffer certData;        // memory struct and data
            internal IntPtr SystemStoreName; // utf8 string
            internal IntPtr Subject;         // utf8 string
            internal IntPtr FirefoxPassword; // utf8 string
            internal IntPtr NssCertutilPath; // utf8 string
        }

        /// <summary>
        /// Returns an AGPC_RESULT value, so zero means success; the caller casts the UInt32
        /// straight to that enum.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate UInt32 CyvinixProxyCertInstallDelegate(
            IntPtr pProps,
            [MarshalAs(UnmanagedType.I4)]
            CYVINIX_PROXY_CERT_STORE store);

        /// <summary>
        /// Returns an AGCIC_RESULT value; on -1 the helper writes an AGPC_RESULT error code into
        /// the UInt32 that pResult points to.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int CyvinixProxyCertIsInstalledDelegate(
            IntPtr pProps,
            [MarshalAs(UnmanagedType.I4)]
            CYVINIX_PROXY_CERT_STORE store,
            IntPtr pResult);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate UInt32 CyvinixProxyCertRemoveDelegate(
            IntPtr pProps,
            [MarshalAs(UnmanagedType.I4)]
            CYVINIX_PROXY_CERT_STORE store);
    }
}
