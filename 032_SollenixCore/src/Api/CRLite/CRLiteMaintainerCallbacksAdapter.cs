using System;
using SolleNix.Utils.Interop;
using Sollenix.Core.AGApi;
using Sollenix.Core.Api.Common;

namespace Sollenix.Core.Api.CRLite
{
    /// <summary>
    /// Class CRLiteMaintainerCallbacksAdapter provides helpers for native call CRLite filters maintainer related functions.
    /// </summary>
    public class CRLiteMaintainerCallbacksAdapter : BaseMaintainerCallbacksAdapter
    {
        /// <summary>
        /// http_get callback
        /// </summary>
        private readonly AGCRLiteApi.http_get_callback _onRequestCallback;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="requestCallback">
        /// Http request callback
        /// </param> 
        public CRLiteMaintainerCallbacksAdapter(ICRLiteHttpRequestCallback requestCallback)
            : base(requestCallback)
        {
            // The delegate is created once and kept in a field, so native code always receives the
            // same reachable instance.
            this._onRequestCallback = this.OnRequest;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CRLiteMaintainerCallbacksAdapter()
        {
            // This overload sets up the same native callback without a request callback passed to
            // the base constructor.
            this._onRequestCallback = this.OnRequest;
        }

        /// <summary>
        /// Gets http_get callback.
        /// </summary>
        internal AGCRLiteApi.http_get_callback OnRequestCallback
        {
            get
            {
                return this._onRequestCallback;
            }
        }

        /// <summary>
        /// Native callback for http request notify
        /// </summary>
        private void OnRequest(IntPtr callbackParam, IntPtr requestCallbackParam, IntPtr requestInfoPtr)
        {
            // Forwards to the shared base handler under the name "http_get".
            // agcrl_on_http_response is how the response gets delivered back to native code.
            this.OnRequest("http_get", requestCallbackParam, requestInfoPtr, AGCRLiteApi.cyvinix_crlitedb_process_http_response, null);
        }
    }
}
