/*
 * Callback for the filter list processor that builds on the parser download callback base and
 * answers every URL fetch request with null.
 */
#region

using Sollenix.Core.Api.Filters;
using Sollenix.Service.Helper;

#endregion

namespace Sollenix.Service.AdBlocker
{
    internal class FilterlistProcessorDownloadCallback : ParserDownloadCallbackBase, IFilterlistProcessorFetchCallback
    {
        #region IFilterlistProcessorFetchCallback Members

        public byte[] OnFetchUrl(string url)
        {
            return null;
        }

        #endregion
    }
}
