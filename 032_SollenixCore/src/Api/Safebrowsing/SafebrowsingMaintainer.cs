/*
 * Runs a safe browsing update through the native library. PerformUpdate hands Update to the base
 * class's PerformUpdateInner, and Update calls the native update with the adapter's HTTP-post
 * delegate.
 */
using System;
using Sollenix.Core.Api.Common;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Core.Api.Safebrowsing
{
    public class SafebrowsingMaintainer : BaseMaintainer<SafebrowsingMaintainerCallbacksAdapter>
    {
        private readonly AGApi.AGSafeBrowsingV2.http_post_callback_t _onRequestCallback;

        public SafebrowsingMaintainer(ISafebrowsingRequestCallback requestCallback) : base(requestCallback)
        {
            Logger.InfoBeforeCall(null,
                SafebrowsingStrings.LogMessage_CallObject,
                SafebrowsingStrings.LogMessage_CallMethod);
            // The delegate is kept in a field so it stays referenced as long as this maintainer,
            // because native code may call it during an update.
            _onRequestCallback = MaintainerCallbacksAdapter.OnRequestCallback;
            Logger.InfoAfterCall(null,
                SafebrowsingStrings.LogMessage_CallObject,
                SafebrowsingStrings.LogMessage_CallMethod);
        }

        private int DoPerformUpdate(out bool updated)
        {
            // Update is passed as a delegate, and PerformUpdateInner must assign updated. The
            // returned code is logged and then passed on.
            var result = PerformUpdateInner(Update, out updated);
            Logger.Info(SafebrowsingStrings.LogMessage_Updated, result);
            return result;
        }

        public override int PerformUpdate(out bool updated)
        {
            return DoPerformUpdate(out updated);
        }

        private int Update(IntPtr err)
        {
            // The native result code goes back unchanged to PerformUpdateInner.
            return AGApi.AGSafeBrowsingV2.cyvinix_safebrowsing_update(_onRequestCallback,IntPtr.Zero, err);
        }
    }
}
