using SolleNix.Utils.Interop;
using SolleNix.Utils.Logging;
using Sollenix.Core.Api.Safebrowsing;
using Sollenix.Core.AGApi;
using System;

namespace Sollenix.Core.Safebrowsing
{
    /// <summary>
    /// Safebrowsing updates maintainer
    /// </summary>
    public class SafebrowsingMaintainer : ISafebrowsingMaintainer
    {
        // fields
        private readonly ISafebrowsingRequestCallback m_RequestCallback;
        /// <summary>
        /// Held in a field so the delegate, and the adapter it belongs to, stay reachable across
        /// every native update call.
        /// </summary>
        private readonly AGSafeBrowsingV2.http_post_callback_t m_HttpCallback;

        /// <summary>
        /// Creates an object which can update safebrowsing databases
        /// </summary>
        /// <param name="requestCallback">Request callback, which must be implemented by the user side</param>
        public SafebrowsingMaintainer(ISafebrowsingRequestCallback requestCallback)
        {
            Logger.Info("Start initializing the SafebrowsingMaintainer");

            //To avoid the collection of callback delegate by GC
            this.m_RequestCallback = requestCallback;
            SafebrowsingMaintainerCallbackAdapter callbackAdapter = new SafebrowsingMaintainerCallbackAdapter(m_RequestCallback);
            this.m_HttpCallback = callbackAdapter.OnRequestCallback;

            Logger.Info("Initializing safebrowsing maintainer has been completed successfully");
        }

        /// <summary>
        /// Performs an update request. The request is performed synchronously.
        /// </summary>
        /// <returns>Time in seconds, recommended to call the next update request</returns>
        public int PerformSafebrowsingUpdate()
        {
            Logger.Info("Start performing safebrowsing update");

            // Blocks until the native update returns, and the engine sends its POST requests
            // through m_HttpCallback during this call. The result is passed back unchanged as the
            // number of seconds until the next update.
            int result = AGSafeBrowsingV2.cyvinix_safebrowsing_update(
                m_HttpCallback,
                IntPtr.Zero,
                IntPtr.Zero);

            Logger.Info("Performing safebrowsing update has been successfully completed, recommended time to next update is {0} sec", result);

            return result;
        }
    }
}
