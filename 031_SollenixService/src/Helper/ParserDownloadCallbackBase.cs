namespace Sollenix.Service.Helper
{
    using System.Security.Cryptography;

    using global::Sollenix.Network.Firewall.Loader;

    /// <summary>
    /// Http callback implementation. 
    /// Used by Java Script, Rules and Modifiers parser.
    /// </summary>
    internal abstract class ParserDownloadCallbackBase
    {
        #region Methods

        /// <summary>
        /// On dowload Url complement.
        /// </summary>
        /// <param name="url">
        /// Url string
        /// </param>
        /// <returns>
        /// The <see cref="byte"/>.
        /// </returns>
        protected byte[] OnUrlLoaded(string url)
        {
            // Downloads the whole resource into memory for the derived parsers; failures surface
            // from HttpFileDownload to the caller.
            return HttpFileDownload.DownloadFile(url);
        }

        #endregion
    }
}
