/*
 * Declares the native calls that update the CRLite database in the SollenixCore library, plus the
 * callback delegate type they use. The update call takes a callback, an opaque pointer and an
 * error pointer. Native code calls the callback with a response handle, that pointer and an
 * out-request pointer. The process-response call takes a request handle, a 32-bit id and an
 * ag_buffer.
 */
using System;
using System.Runtime.InteropServices;
using SolleNix.Utils.Interop;
using MarshalUtils = SolleNix.Utils.Interop.MarshalUtils;

// ReSharper disable InconsistentNaming

namespace Sollenix.Core.AGApi
{
    internal static class AGCRLiteApi
    {
        /// <summary>
        /// The delegate instance passed to cyvinix_crlitedb_update must stay referenced on the
        /// managed side while native code can still call it. Otherwise the garbage collector may
        /// reclaim it and the function pointer becomes invalid.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void http_get_callback(IntPtr /* cyvinix_http_response */ response, IntPtr userData, IntPtr /* cyvinix_http_request **/ outRequest);

        #region External AGApi
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint cyvinix_crlitedb_update(http_get_callback callbackFunction, IntPtr callbackThisPtr, IntPtr /* const cyvinix_char_t ** */ error); 
    
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void cyvinix_crlitedb_process_http_response(IntPtr /* cyvinix_handle_http_request_t */ httpRequest, [MarshalAs(UnmanagedType.U4)] UInt32 manipulatorId, [MarshalAs(UnmanagedType.Struct)]MarshalUtils.ag_buffer buffer);
        #endregion
    }
}
