using System;
using SolleNix.Utils.Base;
using SolleNix.Utils.Interop;
using System.Runtime.InteropServices;

namespace Sollenix.Core.AGApi
{
    /// <summary>
    /// Filterlist processor - class for working with filterlist processor functions of SollenixCore.dll
    /// </summary>
    public class AGFilterlistProcessor
    {
        /// <summary>
        /// Download and pre-process filterlists (resolve includes(!#include), and evaluate expressions (!#if, !#else, !#endif)
        /// </summary>
        /// <param name="url">Url of rule subscription file</param>
        /// <param name="fetchCb">Fetch callback</param>
        /// <param name="fetchUsr">Usr parameter that would be passed to FetchCb</param>
        /// <param name="outputCb">Output callback</param>
        /// <param name="outputUsr">Usr parameter that would be passed to OutputCb</param>
        /// <param name="metadataCb">Metadata callback</param>
        /// <param name="metadataUsr">Usr parameter that would be passed to MetadataCb</param>
        /// <param name="variableCb">Variable callback</param>
        /// <param name="variableUsr">Usr parameter that would be passed to VariableCb</param>
        /// <returns>On fail returns a pointer to the AGFPError structure (which should be freed (AGFPErrorFree function)), otherwise returns NULL.</returns>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr AGFPDownloadAndCompile([MarshalAs(
                UnmanagedType.CustomMarshaler,
                MarshalTypeRef = typeof(ManualStringToPtrMarshaler))]
            string url,

            [MarshalAs(UnmanagedType.FunctionPtr)]
            AGFPFetchCb fetchCb,
            IntPtr fetchUsr,

            [MarshalAs(UnmanagedType.FunctionPtr)]
            AGFPOutputCb outputCb,
            IntPtr outputUsr,

            [MarshalAs(UnmanagedType.FunctionPtr)]
            AGFPMetadataCb metadataCb,
            IntPtr metadataUsr,
            [MarshalAs(UnmanagedType.FunctionPtr)]

            AGFPVariableCb variableCb,
            IntPtr variableUsr);

        /// <summary>
        /// Resolve links in filter body, and feed result onto callback;
        /// Oppose to AGFPDownloadAndCompile, this function doesn't perform download.
        /// Instead it pushes result onto callback by portions. 
        /// </summary>
        /// <param name="usr">Pointer passed to the fetch callback</param>
        /// <param name="data">Filterlist data portion to process. Portions not necessarily correspond to line boundaries</param>
        /// <returns>Returns false if some error occurred</returns>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool AGFPPushDataChunk(IntPtr usr, IntPtr data);

        /// <summary>
        /// Frees AGFPError structure
        /// </summary>
        /// <param name="errorPtr">A pointer to the AGFPError structure</param>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void AGFPErrorFree(IntPtr errorPtr);

        /// <summary>
        /// Members take implicit values from zero in declaration order, and native code sends the
        /// code as a 4-byte integer. Reordering or inserting a member changes which native value
        /// maps to which name.
        /// </summary>
        internal enum AGFPErrorCode
        {
            AGFPE_URL,
            AGFPE_FETCH,
            AGFPE_INCLUDE_CYCLE,
            AGFPE_EXPRESSION,
            AGFPE_LINE_CONTINUATION,
            AGFPE_UNBALANCED_IF,
            AGFPE_UNBALANCED_ENDIF,
            AGFPE_UNBALANCED_ELSE
        };

        /// <summary>
        /// Read from the pointer returned by AGFPDownloadAndCompile. Field order and sizes must
        /// match the native structure, because it is declared without explicit layout options and
        /// so relies on the default sequential layout for structs.
        /// </summary>
        internal struct AGFPError
        {
            /// <summary>
            /// A raw native pointer, not a string. Copy any text out of it before AGFPErrorFree is
            /// called on the enclosing structure pointer.
            /// </summary>
            internal IntPtr FilterUrl;

            /// <summary>
            /// The field is a uint marshaled as I4, so it occupies 4 bytes either way. Values above
            /// int.MaxValue keep their bit pattern.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            internal uint line;

            /// <summary>
            /// The enum travels as a 4-byte integer, which matches the default int backing type of
            /// AGFPErrorCode.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            internal AGFPErrorCode code;
        }

        /// <summary>
        /// Fetch callback signature.
        /// Callback is called by processor in order to take some filterlist for processing.
        /// </summary>
        /// <param name="usr">User opaque pointer passed to AGFPDownloadAndCompile</param>
        /// <param name="url">URL to retrieve</param>
        /// <param name="cbDataPtr">To call AGFPPushDataChunk() with</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate bool AGFPFetchCb(
            IntPtr usr,
            [MarshalAs(
                UnmanagedType.CustomMarshaler,
                MarshalTypeRef = typeof(ManualStringToPtrMarshaler))]
            string url,
            IntPtr cbDataPtr);

        /// <summary>
        /// Built from the pointer handed to AGFPMetadataCb, which may be NULL, so check it before
        /// converting. The text fields stay IntPtr and are converted to strings by hand after
        /// reading.
        /// </summary>
        internal struct AGFPMetadata
        {
            [NativeName("expiresInSeconds")]
            [ManualMarshalPtrToString]
            internal IntPtr Title;

            [NativeName("expiresInSeconds")]
            [ManualMarshalPtrToString]
            internal IntPtr Description;

            [NativeName("expiresInSeconds")]
            [ManualMarshalPtrToString]
            internal IntPtr Homepage;

            [NativeName("expiresInSeconds")]
            [ManualMarshalPtrToString]
            internal IntPtr Version;

            /// <summary>
            /// The pointer fields above are 4 bytes in a 32-bit process and 8 bytes in a 64-bit
            /// one. So this field's offset is 16 on x86 and 32 on x64, and the same native build
            /// must match the process bitness.
            /// </summary>
            [NativeName("expiresInSeconds")]
            [MarshalAs(UnmanagedType.U8)]
            internal ulong ExpiresInSeconds;

            /// <summary>
            /// An 8-byte unsigned value. Reading it as a 4-byte type would shift nothing here,
            /// since it is last, but it would lose the high half.
            /// </summary>
            [NativeName("expiresInSeconds")]
            [MarshalAs(UnmanagedType.U8)]
            internal ulong LastModifiedSecondsUtc;
        }

        /// <summary>
        /// Metadata callback signature.
        /// Callback is called by the processor when there is metadata item to pass.
        /// </summary>
        /// <param name="usr">User opaque pointer passed to AGFPDownloadAndCompile</param>
        /// <param name="metadataPtr">AGFPMetadata structure pointer, containing metadata. Could be NULL if some of the metadata properties are absent</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void AGFPMetadataCb(IntPtr usr, IntPtr metadataPtr);

        /// <summary>
        /// Output callback signature.
        /// Output token constructed by the processor is passed to this callback.
        /// </summary>
        /// <param name="usr">User opaque pointer passed to AGFPDownloadAndCompile</param>
        /// <param name="data">Output data</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void AGFPOutputCb(IntPtr usr, IntPtr data);

        /// <summary>
        /// Variable callback signature.
        /// This callback should evaluate expressions for processor.
        /// </summary>
        /// <param name="usr">User opaque pointer passed to AGFPDownloadAndCompile</param>
        /// <param name="variableName">The name of variable passed by null-terminated UTF-8 encoded string</param>
        /// <param name="variableValuePtr">Variable value</param>
        /// <returns>This callback should return true if it has recognized a variable, even if it's value is false (which means variable presence, but value false)</returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate bool AGFPVariableCb(IntPtr usr,
             IntPtr variableName,
             [MarshalAs(UnmanagedType.U4)]
            uint variableValuePtr);

    }

}
