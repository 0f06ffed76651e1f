namespace Sollenix.Core.Api.Userscripts
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// IUserscriptParserDownloadCallback
    /// </summary>
    public interface IUserscriptParserDownloadCallback
    {
        /// <summary>
        /// OnDownloadUrl
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        byte[] OnDownloadUrl(string url);
    }
}
