namespace Sollenix.Core.AGApi
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using SolleNix.Utils.Base;
    using SolleNix.Utils.Interop;

    /// <summary>
    /// Wrapper for userscript library
    /// </summary>
    [ExcludeFromCodeCoverage]
    [SuppressMessage("ReSharper", "NotAccessedField.Local")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "IdentifierTypo")]
    [SuppressMessage("ReSharper", "UnusedMember.Local")]
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Local")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed. Suppression is OK here.")]
    internal static class userscript
    {
        #region Windows enums

        /// <summary>
        /// Internal userscript error
        /// </summary>
        internal enum USCR_E
        {
            /// <summary>
            /// No error
            /// </summary>
            USCR_EOK = 0,

            /// <summary>
            /// An incorrect metadata block
            /// </summary>
            USCR_EMETA,

            /// <summary>
            /// One of arguments passed to the function is wrong
            /// </summary>
            USCR_EPARAM,

            /// <summary>
            /// HTTP(S) request failed
            /// </summary>
            USCR_EREQ,

            /// <summary>
            /// Specified resource is not exist
            /// </summary>
            USCR_ERESOURSE,

            /// <summary>
            /// Style processing error
            /// </summary>
            USCR_ESTYLENOTSUPP,
        }

        /// <summary>
        /// Flags
        /// </summary>
        internal enum USCR_F
        {
            /// <summary>
            /// Flag values are single bits, so they can be OR-ed together and passed as the uint
            /// flags argument of uscr_make_meta_json. USCR_NONE asks for no extra behaviour; a
            /// value of 0 sets neither bit. New members must take the next unused bit (1 &lt;&lt; 2
            /// and so on); reusing 1 or 2 would make that flag indistinguishable from an existing
            /// one.
            /// </summary>
            USCR_NONE = 0,
            /// <summary>
            /// Bit 0 (value 1). Because the native side reads the raw number, the value must stay 1
            /// even if members are reordered or renamed here.
            /// </summary>
            USCR_FDLRES = 1,
            /// <summary>
            /// Bit 1 (value 2). Combined with USCR_FDLRES the passed flags value is 1 | 2 = 3, so
            /// callers should test each bit with a mask rather than compare the whole value for
            /// equality.
            /// </summary>
            USCR_FHASHFAIL = 1 << 1,
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// HTTP download callback
        /// </summary>
        /// <param name="urlstr"></param>
        /// <param name="out_data"></param>
        /// <param name="out_err"></param>
        /// <returns></returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U4)]
        internal delegate int cbd_http_download_t(IntPtr urlstr, IntPtr out_data, IntPtr out_err);

        #endregion

        /// <summary>
        /// Initialize libuserscript. Needed to call first.
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void uscr_init();

        /// <summary>
        /// Allocates uscr_inst structure and sets default options.
        /// </summary>
        /// <returns></returns>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr uscr_create();

        /// <summary>
        /// Destroys uscr_inst structure. Deinitialize runtime data and frees memory
        /// </summary>
        /// <param name="userscript"></param>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void uscr_free(IntPtr userscript);

        /// <summary>
        /// Reset uscr_inst structure, clear custom userscript parts. 
        /// </summary>
        /// <param name="userscript"></param>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void uscr_reset(IntPtr userscript);

        /// <summary>
        /// Sets a callback called by library to download HTTP resources
        /// </summary>
        /// <param name="userscript"></param>
        /// <param name="cb"></param>
        /// <param name="args"></param>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void uscr_set_http_download(IntPtr userscript, [MarshalAs(UnmanagedType.FunctionPtr)] cbd_http_download_t cb, IntPtr args);

        /// <summary>
        /// Parses userscript data from memory buffer and sets time when it was loaded
        /// </summary>
        /// <param name="userscript"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int uscr_process_data(IntPtr userscript, IntPtr data);

        /// <summary>
        /// Extracts protocol, host and port from given url.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="schemesz"></param>
        /// <param name="hostsz"></param>
        /// <returns></returns>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int uscr_url_parse([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string url, IntPtr schemesz, IntPtr hostsz);

        /// <summary>
        /// Parses data and returns metadata as JSON
        /// </summary>
        /// <param name="userscript"></param>
        /// <param name="buffer"></param>
        /// <param name="metadata"></param>
        /// <param name="userscriptUrl"></param>
        /// <param name="loadedAt"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern USCR_E uscr_make_meta_json(IntPtr userscript, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string buffer, IntPtr metadata, IntPtr userscriptUrl, IntPtr loadedAt, [MarshalAs(UnmanagedType.U4)] uint flags);

        /// <summary>
        /// Hands the data downloaded for the HTTP download callback back to the library
        /// </summary>
        /// <param name="result">The result pointer the callback received</param>
        /// <param name="buffer">A pointer to the ag_buffer with the downloaded data</param>
        /// <returns></returns>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int userscript_http_download_result(IntPtr result, IntPtr buffer);

        /// <summary>
        /// Checks script update url availability and new version presence
        /// </summary>
        /// <param name="userscript"></param>
        /// <param name="version"></param>
        /// <param name="update_url"></param>
        /// <returns></returns>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int uscr_check_update(IntPtr userscript, 
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string version, 
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ManualStringToPtrMarshaler))] string update_url);

        /// <summary>
        /// Initializes the USCR userscript parser
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void USCR_init();

        /// <summary>
        /// Allocates a download handler; freed with USCR_free_cbd_http_download_t
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr USCR_alloc_cbd_http_download_t();

        /// <summary>
        /// Sets the download callback and its argument on a handler
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void USCR_assign_cbd_http_download_t(IntPtr handler, [MarshalAs(UnmanagedType.FunctionPtr)] cbd_http_download_t cb, IntPtr args);

        /// <summary>
        /// Frees a download handler
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void USCR_free_cbd_http_download_t(IntPtr handler);

        /// <summary>
        /// Parses the script (ag_buffer*) and writes its meta JSON into outMeta (ag_buffer*)
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern USCR_E USCR_parse(IntPtr handler, [MarshalAs(UnmanagedType.LPUTF8Str)] string path, IntPtr script, IntPtr oldMeta, IntPtr outMeta, [MarshalAs(UnmanagedType.U4)] uint flags);

        /// <summary>
        /// Checks the update url for a newer version: 0 - available, positive - not, negative - error
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int USCR_is_update_avail(IntPtr handler, [MarshalAs(UnmanagedType.LPUTF8Str)] string version, [MarshalAs(UnmanagedType.LPUTF8Str)] string updateUrl);

        /// <summary>
        /// Gives the file names (char**) of the script and of its meta for the download url
        /// </summary>
        [DllImport("SollenixCore", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int AG_save_userscript([MarshalAs(UnmanagedType.LPUTF8Str)] string downloadUrl, IntPtr scriptFile, IntPtr metaFile);
    }
}
