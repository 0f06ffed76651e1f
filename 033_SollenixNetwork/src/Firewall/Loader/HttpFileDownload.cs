using System.Net;

namespace Sollenix.Network.Firewall.Loader
{
    /// <summary>
    /// Downloads a whole resource into memory for the filter and userscript parsers (031
    /// ParserDownloadCallbackBase); a failed request throws its WebException to the caller.
    /// </summary>
    public static class HttpFileDownload
    {
        public static byte[] DownloadFile(string url)
        {
            using (var client = new WebClient())
            {
                return client.DownloadData(url);
            }
        }
    }
}
