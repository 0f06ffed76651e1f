namespace Sollenix.Service.Helper
{
    using Sollenix.Core.Api.Userscripts;

    /// <summary>
    /// Download callback of the userscript parser: loads the script and its resources over HTTP
    /// (ParserDownloadCallbackBase).
    /// </summary>
    internal class UserscriptParserDownloadCallback : ParserDownloadCallbackBase, IUserscriptParserDownloadCallback
    {
        public byte[] OnDownloadUrl(string url)
        {
            return OnUrlLoaded(url);
        }
    }
}
