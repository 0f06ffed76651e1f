/*
 * Lets the userscript parser fetch URLs through the shared download logic inherited from
 * DownloadCallbackBase, adding only a warning log when nothing comes back.
 */
using Sollenix.Core.Api.Userscripts;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service.Userscripts
{
    internal class UserscriptDownloadCallback : DownloadCallbackBase, IUserscriptParserDownloadCallback
    {
        /// <summary>
        /// Downloads the content of the specified url
        /// </summary>
        public byte[] OnDownloadUrl(string url)
        {
            var data = Download(url);
            // A null result is logged and then returned unchanged, so the parser must handle null
            // itself.
            if (data == null)
            {
                Logger.Warn(ServiceResources.UserscriptsTmplMsgs.UserscriptDownloadCallbackOnDownloadUrlReturnsNull, url);
            }

            return data;
        }
    }
}
