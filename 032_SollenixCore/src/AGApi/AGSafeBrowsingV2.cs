/*
 * Declares the native SafeBrowsingV2 calls in SollenixCore and their Cdecl POST callback type. The
 * update call receives the callback and an instance pointer. The process-response call takes a
 * request handle, a 32-bit id and an ag_buffer.
 */
using System;
using System.Runtime.InteropServices;
using SolleNix.Utils.Interop;

// ReSharper disable InconsistentNaming

namespace Sollenix.Core.AGApi
{
    using MarshalUtils = SolleNix.Utils.Interop.MarshalUtils;

    public static class AGSafeBrowsingV2
    {
        /// <summary>
        /// Any delegate of this type handed to native code must stay referenced for as long as
        /// native code may invoke it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void http_post_callback_t(IntPtr httpServiceInstance, IntPtr context, MarshalUtils.ag_buffer agBuffer, IntPtr httpRequest);

        #region External AGApi
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Int32 cyvinix_safebrowsing_update([MarshalAs(UnmanagedType.FunctionPtr)]http_post_callback_t callback, IntPtr httpServiceInstance, IntPtr erroMsg);

        /// <summary>
        /// The ag_buffer is passed by value, so native code receives a copy of the descriptor
        /// struct, not the caller's variable.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void cyvinix_safebrowsing_process_http_response(IntPtr httpRequest, [MarshalAs(UnmanagedType.U4)] UInt32 manipulatorId, [MarshalAs(UnmanagedType.Struct)]MarshalUtils.ag_buffer buffer);
        #endregion
    }
}
