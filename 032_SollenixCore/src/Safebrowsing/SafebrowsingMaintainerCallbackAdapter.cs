using SolleNix.Utils.Interop;
using Sollenix.Core.Api.Safebrowsing;
using Sollenix.Core.AGApi;
using Sollenix.Core.Common.Exceptions;
using System;

namespace Sollenix.Core.Safebrowsing
{
    /// <summary>
    /// Adapts ISafebrowsingRequestCallback to the native POST callback, and every request is sent
    /// with the POST method.
    /// </summary>
    internal class SafebrowsingMaintainerCallbackAdapter
    {
        // fields
        private readonly ISafebrowsingRequestCallback m_RequestCallback;
        private readonly AGSafeBrowsingV2.http_post_callback_t m_OnRequest;

        // http method
        private const string HTTP_REQUEST_METHOD = "POST";

        // synchronization OnRequestCallback callback
        private readonly object m_SyncRoot = new object();

        /// <summary>
        /// Initialize safebrowsing maintainer callback adapter object
        /// </summary>
        /// <param name="requestCallback">User implementation of ISafebrowsingRequestCallback</param>
        internal SafebrowsingMaintainerCallbackAdapter(ISafebrowsingRequestCallback requestCallback)
        {
            m_RequestCallback = requestCallback;
            // Keeps the delegate reachable for as long as this adapter is.
            m_OnRequest = OnRequest;
        }

        /// <summary>
        /// Delegate that implements the request_callback callback of AGSafeBrowsingV2 API
        /// </summary>
        internal AGSafeBrowsingV2.http_post_callback_t OnRequestCallback
        {
            get
            {
                return m_OnRequest;
            }
        }

        /// <summary>
        /// Delegate that implements the request_callback callback of AGSafeBrowsingV2 API
        /// </summary>
        /// <param name="pArgs">Callback arguments passed by AGSafeBrowsingV2 API</param>
        /// <param name="url">String, representing the URI for safebrowsing update</param>
        /// <param name="body">ag_buffer struct, containing the data to be supplied in the POST request</param>
        /// <param name="pObj">Pointer to the object, which is passed back with the http response</param>
        private void OnRequest(IntPtr pArgs, String url, MarshalUtils.ag_buffer body, IntPtr pObj)
        {
            try
            {
                // Requests are serialized, so the user callback never runs concurrently for one
                // adapter.
                lock (m_SyncRoot)
                {
                    byte[] requestBody = MarshalUtils.AgBufferToBytes(body);
                    uint responseCode = m_RequestCallback.OnRequest(HTTP_REQUEST_METHOD, url, requestBody, out byte[] resultBuffer);

                    // The response is handed back with pObj, the value the engine supplied with
                    // the request, so the engine can match the reply to its request.
                    MarshalUtils.ag_buffer agResponseBuffer = MarshalUtils.BytesToAgBuffer(resultBuffer);
                    AGSafeBrowsingV2.cyvinix_safebrowsing_process_http_response(
                        pObj,
                        responseCode,
                        agResponseBuffer);
                }
            }
            catch (Exception e)
            {
                // A void native callback cannot pass exceptions on, so they are reported here and
                // swallowed. In that case no response is handed back for pObj.
                CoreExceptionHandler.HandleManagedException(e);
            }
        }
    }
}
