using System;
using System.Collections.Generic;
using SolleNix.Utils.Interop;
using Sollenix.Core.Api.Userscripts;
using Sollenix.Core.Common.Exceptions;
using Sollenix.Core.AGApi;
using static Sollenix.Core.AGApi.userscript;

namespace Sollenix.Core.Internal
{
    /// <summary>
    /// Native http download callback wrapper
    /// </summary>
    class UserscriptDownloadCallbackWrapper
    {
        private readonly IUserscriptParserDownloadCallback _downloadCallback;
        private readonly cbd_http_download_t _onDownloadCallback;
        /// <summary>
        /// The limit is 10 MiB (1024 * 1024 * 10 = 10,485,760 bytes); larger downloads are
        /// rejected.
        /// </summary>
        private const int MaxDownloadSizeBytes = 1024 * 1024 * 10;
        private readonly object _callbackLocker = new object();

        /// <summary>
        /// HTTP download callback.
        /// Invokes from native code.
        /// </summary>
        internal UserscriptDownloadCallbackWrapper(IUserscriptParserDownloadCallback downloadCallback)
        {
            _downloadCallback = downloadCallback;
            // The delegate is kept in a field so the garbage collector does not collect it while
            // native code still holds the callback.
            _onDownloadCallback = OnHttpDownload;
        }

        /// <summary>
        /// OnDownloadCallback
        /// </summary>
        internal cbd_http_download_t OnDownloadCallback => _onDownloadCallback;

        /// <summary>
        /// Callback called in the native code
        /// Invokes <see cref="_downloadCallback"/> to fetch the required data and provides it to the native library
        /// </summary>
        /// <param name="context">A pointer to the context of the userscript parser</param>
        /// <param name="url">A pointer to an ag_buffer which contains the URL of a file that should be downloaded</param>
        /// <param name="result">Resulting data will be stored in this pointer</param>
        /// <returns></returns>
        private int OnHttpDownload(IntPtr context, IntPtr url, IntPtr result)
        {
            var marshaledAllocatedStructsQueue = new Queue<IntPtr>();
            try
            {
                // Downloads are serialized, so only one callback runs the managed download at a
                // time.
                lock (_callbackLocker)
                {
                    // Convert ptr to string and invoke download callback
                    var urlString = MarshalUtils.PtrToString(url);
                    var downloadResult = _downloadCallback.OnDownloadUrl(urlString);

                    // Check downloaded result
                    if (downloadResult == null || downloadResult.Length > MaxDownloadSizeBytes)
                    {
                        // Return 1 in case nothing was downloaded or the file is too large
                        return  1;
                    }

                    // Convert to struct buffer
                    var result_buffer = MarshalUtils.BytesToAgBuffer(downloadResult, marshaledAllocatedStructsQueue);

                    // Convert struct to pointer
                    var intPtr = MarshalUtils.StructureToPtr(result_buffer, marshaledAllocatedStructsQueue);

                    // Invoke native callback
                    return AGApi.userscript.userscript_http_download_result(result, intPtr);
                }
            }
            catch (Exception ex)
            {
                // Exceptions must not cross back into native code, so they are handled here and
                // reported as 1.
                CoreExceptionHandler.HandleManagedException(ex);

                // Just return 1
                return 1;
            }
            finally
            {
                // The buffer given to userscript_http_download_result is freed after it returns.
                MarshalUtils.SafeFreeHGlobal(marshaledAllocatedStructsQueue);
            }
        }
    }
}
