/*
 * Bridges HTTP-post requests from the native safe browsing update to the managed request callback
 * held by the base adapter.
 */
using System;
using Sollenix.Core.Api.Common;
using SolleNix.Utils.Interop;

namespace Sollenix.Core.Api.Safebrowsing
{
    public class SafebrowsingMaintainerCallbacksAdapter : BaseMaintainerCallbacksAdapter
    {
        private readonly AGApi.AGSafeBrowsingV2.http_post_callback_t _onRequestCallback;

        public SafebrowsingMaintainerCallbacksAdapter(ISafebrowsingRequestCallback requestCallback)
            : base(requestCallback)
        {
            // The delegate is created once and cached, so OnRequestCallback returns the same
            // instance on every read, and it lives as long as the adapter.
            _onRequestCallback = HandleRequest;
        }

        public SafebrowsingMaintainerCallbacksAdapter()
        {
            _onRequestCallback = HandleRequest;
        }

        internal AGApi.AGSafeBrowsingV2.http_post_callback_t OnRequestCallback
        {
            get { return _onRequestCallback; }
        }

        private void HandleRequest(
            IntPtr cbCtx,
            IntPtr ctx,
            MarshalUtils.ag_buffer data,
            IntPtr error)
        {
            // Passes the request data and context to the base OnRequest, together with the native
            // function that processes the HTTP response.
            OnRequest(SafebrowsingMaintainerStrings.RequestCallback_TaskName, ctx,
                error,
                AGApi.AGSafeBrowsingV2.cyvinix_safebrowsing_process_http_response,
                data);
        }
    }
}
