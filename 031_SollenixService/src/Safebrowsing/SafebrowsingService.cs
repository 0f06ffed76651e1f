using Sollenix.Commons.Application;
using Sollenix.Core.Api.Safebrowsing;
using Sollenix.Service.Common;

namespace Sollenix.Service.Safebrowsing
{
    /// <summary>
    /// Service that maintains the safebrowsing crypt
    /// </summary>
    public class SafebrowsingService : BaseMaintainerService<ISafebrowsingRequestCallback>, ISafebrowsingService
    {
        /// <summary>
        /// String that identifies the maintainer name for logging
        /// </summary>
        protected override string MaintainerName
        {
            // Appears in the base maintainer's log lines to tell this maintainer apart from
            // others.
            get { return "Safebrowsing maintainer"; }
        }

        /// <summary>
        /// Creates new instance of the <see cref="SafebrowsingMaintainer"/>
        /// </summary>
        /// <param name="callback">Callback for safebrowsing implementing.</param>
        /// <returns>Maintainer</returns>
        protected override Sollenix.Core.Api.Common.IBaseMaintainer CreateMaintainer(ISafebrowsingRequestCallback callback)
        {
            // The base service decides when this is called; this override only supplies the
            // concrete maintainer type for the callback.
            return new SafebrowsingMaintainer(callback);
        }
    }
}
