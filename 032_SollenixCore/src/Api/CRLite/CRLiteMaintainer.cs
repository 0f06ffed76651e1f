using System;
using SolleNix.Utils.Base.Logging;
using Sollenix.Core.AGApi;
using Sollenix.Core.Api.Common;

namespace Sollenix.Core.Api.CRLite
{
    /// <summary>
    /// Class <see cref="CRLiteMaintainer" /> allows to work with CRLite filters maintainer's resources.
    /// </summary>
    public class CRLiteMaintainer : BaseMaintainer<CRLiteMaintainerCallbacksAdapter>
    {
        /// <summary>
        /// http_get callback function.
        /// </summary>
        private readonly AGCRLiteApi.http_get_callback _httpGetCallback;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="requestCallback">Http request callback.</param>
        public CRLiteMaintainer(ICRLiteHttpRequestCallback requestCallback)
            : base(requestCallback)
        {
            Logger.InfoBeforeCall();

            // The delegate is kept in a field for the maintainer's lifetime so the garbage
            // collector cannot collect it while native code may still call it during an update.
            this._httpGetCallback = MaintainerCallbacksAdapter.OnRequestCallback;

            Logger.InfoAfterCall();
        }

        /// <summary>
        /// Performs update and returns update result.
        /// </summary>
        private uint PerformUpdateInner(out bool updated)
        {
            // The base helper passes a resource-manager pointer into PerformUpdate and reports
            // through updated whether the resource actually changed.
            var result = (uint)PerformUpdateInner(PerformUpdate, out updated);
            Logger.Info("CRLite update result: {0}", result);
            return result;
        }

        /// <summary>
        /// Does resource update.
        /// </summary>
        /// <param name="resourceManagerPtr">Pointer to agc_resource_manager.</param>
        /// <returns>
        /// True if the update is successful, otherwise returns false.
        /// </returns>
        private int PerformUpdate(IntPtr resourceManagerPtr)
            => (int)AGCRLiteApi.cyvinix_crlitedb_update(this._httpGetCallback, IntPtr.Zero, resourceManagerPtr);
            
        /// <summary>
        /// Does resource update.
        /// </summary>
        /// <param name="updated">
        /// Set to true if the resource was actually updated
        /// (i.e. when the local version is outdated)  
        /// </param>
        /// <returns>
        /// True if the update is successful, otherwise returns false.
        /// </returns>
        public override int PerformUpdate(out bool updated)
        {
            // The uint result is cast back to int to match the base class signature.
            var result = (int)this.PerformUpdateInner(out updated);
            return result;
        }
    }
}
