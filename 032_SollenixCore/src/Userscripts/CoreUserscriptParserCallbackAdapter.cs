using SolleNix.Utils.Interop;
using SolleNix.Utils.Logging;
using Sollenix.Core.Api.Userscripts;
using Sollenix.Core.AGApi;
using Sollenix.Core.Common.Exceptions;
using System;

namespace Sollenix.Core.Userscripts
{
    /// <summary>
    /// Adapts the managed download callback to the native userscript download callback. One
    /// instance serves every download the engine requests.
    /// </summary>
    internal class CoreUserscriptParserCallbackAdapter
    {
        // fields
        private readonly IUserscriptParserDownloadCallback m_DownloadCallback;
        private readonly userscript.cbd_http_download_t m_OnDownload;

        // max downloaded content length is 10MB, exceeding the length is considered an error
        private const int MAX_DOWNLOAD_CONTENT_LENGTH = 10 * 1024 * 1024;

        // synchronization OnDownload callback
        private readonly object m_SyncDownloadRoot = new object();

        /// <summary>
        /// Initialize userscript parser callback adapter object
        /// </summary>
        /// <param name="downloadCallback">User implementation of IUserscriptParserDownloadCallback</param>
        internal CoreUserscriptParserCallbackAdapter(IUserscriptParserDownloadCallback downloadCallback)
        {
            m_DownloadCallback = downloadCallback;
            // The delegate is kept in a field so it stays reachable for as long as native code may
            // call it. A delegate created per call could be collected while native code still
            // holds it.
            m_OnDownload = OnDownload;
        }

        /// <summary>
        /// Delegate that implements the download callback of userscript API
        /// </summary>
        internal userscript.cbd_http_download_t OnDownloadCallback
        {
            get
            {
                return m_OnDownload;
            }
        }

        /// <summary>
        /// Delegate that implements the download callback of userscript API
        /// </summary>
        /// <param name="pProxyServer">Proxy server (it's the part of api implementation. Managed wrapper always passes IntPtr.Zero)</param>
        /// <param name="pUrl">Pointer to url (ANSI-string)</param>
        /// <param name="pCookies">Pointer to ag_buffer struct</param>
        /// <returns>0 - success</returns>
        private int OnDownload(IntPtr pProxyServer, IntPtr pUrl, IntPtr pCookies)
        {
            // variables for further cleanup
            IntPtr pBytes = IntPtr.Zero;
            MarshalUtils.ag_buffer cookies = new MarshalUtils.ag_buffer();

            try
            {
                // Downloads run one at a time, and concurrent native callbacks wait here.
                lock (m_SyncDownloadRoot)
                {
                    string stringUrl = MarshalUtils.PtrToString(pUrl);

                    // download content of the url
                    byte[] bytes = m_DownloadCallback.OnDownloadUrl(stringUrl);
                    // Null content, or content over 10 MB (10 * 1024 * 1024 = 10485760 bytes), is
                    // reported as failure with 1, and the native side is not called.
                    if (bytes == null || bytes.Length > MAX_DOWNLOAD_CONTENT_LENGTH)
                    {
                        return 1;
                    }

                    // Both cookies and pBytes refer to unmanaged memory that the finally block
                    // releases after uscr_process_data returns, so the native side must not keep
                    // them.
                    cookies = MarshalUtils.BytesToAgBuffer(bytes);
                    pBytes = MarshalUtils.StructureToPtr(cookies, null);

                    // call native api method
                    return userscript.uscr_process_data(pCookies, pBytes);
                }
            }
            catch (Exception e)
            {
                // Exceptions must not cross back into native code, so they are reported and turned
                // into the failure value 1.
                CoreExceptionHandler.HandleManagedException(e);

                // error
                return 1;
            }
            finally
            {
                MarshalUtils.SafeFreeHGlobal(cookies);
                MarshalUtils.SafeFreeHGlobal(pBytes);
            }
        }
    }
}
