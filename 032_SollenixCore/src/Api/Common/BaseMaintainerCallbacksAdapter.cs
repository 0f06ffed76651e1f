using System;
using System.Collections.Generic;
using Sollenix.Core.Common.Exceptions;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Core.Api.Common
{
    public abstract class BaseMaintainerCallbacksAdapter
    {
        private IHttpRequestCallback _requestCallback;
        private readonly object _lockObject = new object();

        /// <summary>
        /// Constructor for adapter: sets the _requestCallback
        /// </summary>
        /// <param name="requestCallback">IHttpRequestCallback implementation</param>
        protected BaseMaintainerCallbacksAdapter(IHttpRequestCallback requestCallback)
        {
            _requestCallback = requestCallback;
        }

        /// <summary>
        /// Default constructor for adapter: _requestCallback should be initialized by "InitializeCallback" method
        /// </summary>
        protected BaseMaintainerCallbacksAdapter()
        {
        }

        /// <summary>
        /// Initialized callback. Should be called from inheritors
        /// </summary>
        public void InitializeCallback(IHttpRequestCallback requestCallback)
        {
            // The lock is shared with OnRequest, so replacing the callback never overlaps a
            // request that is in flight.
            lock (_lockObject)
            {
                this._requestCallback = requestCallback;
            }
        }

        // Response statuses
        private const uint STATUS_OK = 200;
        /// <summary>
        /// Reported to the native side whenever the managed callback throws, in place of any HTTP
        /// status.
        /// </summary>
        private const uint STATUS_FAIL = 0;

        #region Protected constants

        /// <summary>
        /// HTTP POST request method
        /// </summary>
        protected const string HTTP_REQUEST_METHOD_POST = "POST";

        /// <summary>
        /// HTTP GET request method
        /// </summary>
        protected const string HTTP_REQUEST_METHOD_GET = "GET";

        #endregion

        #region Protected methods

        /// <summary>
        /// Gets an arguments from native updater to perform the url or ccurl request:
        /// - calls the IHttpRequestCallback.OnRequest;
        /// - perform "processHttpResponseAction" with callback request result.
        /// </summary>
        /// <param name="httpMethod">HTTP request method</param>
        /// <param name="pUrl">Pointer to native buffer that contains the url address</param>
        /// <param name="pObj">Pointer to native "callback processor" object: we should use it to return the result</param>
        /// <param name="processHttpResponseAction">Action that performs a returning of result to native callback processor</param>
        /// <param name="body">Body of callback</param>
        protected void OnRequest(string httpMethod,
            // ReSharper disable once RedundantAssignment
            IntPtr pUrl,
            // ReSharper disable once RedundantAssignment
            IntPtr pObj, Action<IntPtr, uint, MarshalUtils.ag_buffer> processHttpResponseAction,
            MarshalUtils.ag_buffer? body)
        {
            // Using the Logger.InfoBeforeCall with our parameters to log before and after calls
            Logger.InfoBeforeCall();
            // Stays 0 when the URL is null or empty, so the native side still gets a reply, with
            // status 0 and an empty buffer.
            uint status = 0;
            var rawBytesBuffer = new MarshalUtils.ag_buffer();
            // Collects every unmanaged allocation made for the reply so that all of them are
            // released together once the native side has been answered.
            var marshaledBuffers = new Queue<IntPtr>();
            // Downloading url result here
            string url = null;

            try
            {
                // Requests are handled one at a time, so a slow callback holds up both other
                // requests and InitializeCallback.
                lock (_lockObject)
                {
                    // ReSharper disable once AssignNullToNotNullAttribute
                    url = MarshalUtils.PtrToString(pUrl);
                    if (string.IsNullOrEmpty(url))
                    {
                        Logger.Warn(LogResources.BaseMaintainerCallbacksAdapter_OnRequest_Null_or_empty_url_argument_in_OnRequest_method_);
                        return;
                    }
                    
                    // A missing body is passed to the callback as an empty array, never null.
                    var bodyBytes = body.HasValue ? MarshalUtils.AgBufferToBytes(body.Value): new byte[0];                            

                    byte[] rawBytesResult;
                    status = _requestCallback.OnRequest(httpMethod, url, bodyBytes, out rawBytesResult);

                    // Using the Logger.Info with our parameters to log before and after calls
                    Logger.Info(LogResources.BaseMaintainerCallbacksAdapter_OnRequest_Maintainer___0___callback_completed_with_result_____1_, GetType().Name, status);

                    // An empty reply keeps the status returned by the callback but sends an empty
                    // buffer.
                    if (rawBytesResult == null || rawBytesResult.Length == 0)
                    {
                        Logger.Warn(LogResources.BaseMaintainerCallbacksAdapter_OnRequest_Http_method___0___completed_without_result__resultStr_is_null_or_empty___URL___1_, httpMethod, url);
                        return;
                    }

                    rawBytesBuffer = MarshalUtils.BytesToAgBuffer(rawBytesResult, marshaledBuffers);

                    Logger.Info(LogResources.BaseMaintainerCallbacksAdapter_OnRequest_Http_method___0___completed_successfully__return_size___1__bytes__URL___2_, httpMethod, rawBytesResult.Length, url);

                    // A non-200 status still sends the bytes it received; only a warning is
                    // logged.
                    if (status == STATUS_OK)
                    {
                        return;
                    }

                    Logger.Warn(LogResources.BaseMaintainerCallbacksAdapter_OnRequest_Callback_result_code_is___0____required___1_, status, STATUS_OK);
                }
            }
            catch (Exception ex)
            {
                // Using the Logger.Error with our parameters to log before and after calls
                Logger.Error(LogResources.BaseMaintainerCallbacksAdapter_OnRequest_Http_method___0___Url___1___completed_with_error_, httpMethod, url);
                // The exception is handled here and never reaches the native caller.
                CoreExceptionHandler.HandleManagedException(ex);

                // Something wrong - 0 returned
                status = STATUS_FAIL;
            }
            finally
            {
                // Always called exactly once, even after an early return or an exception, so the
                // native processor always receives a reply. It must run before the free below,
                // because the buffer points into memory held in marshaledBuffers.
                processHttpResponseAction(pObj, status, rawBytesBuffer);
                MarshalUtils.SafeFreeHGlobal(marshaledBuffers);

                // Using the Logger.InfoBeforeCall with our parameters to log before and after calls
                Logger.InfoAfterCall();
            }
        }

        #endregion            
    }
}
