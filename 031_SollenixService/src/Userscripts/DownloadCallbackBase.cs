using Sollenix.Commons.Network;

namespace Sollenix.Service.Userscripts
{
    /// <summary>
    /// Base of the core's download callbacks (UserscriptDownloadCallback): the core asks the service to fetch a URL.
    /// </summary>
    internal abstract class DownloadCallbackBase
    {
        /// <summary>
        /// The whole resource in memory, or null when it can't be downloaded.
        /// </summary>
        protected byte[] Download(string url)
        {
            return HttpUtils.DownloadContentQuietly(url);
        }
    }
}
