namespace Sollenix.Core.Api.Common
{
    /// <summary>
    /// Callback used to invoke http requests from integration module
    /// </summary>
    public interface IHttpRequestCallback
    {
        /// <summary>
        /// This callback is used here, because we need to get resources from http from Native C++ lib.
        /// </summary>
        /// <param name="method">http request method</param>
        /// <param name="url">http request url</param>
        /// <param name="bodyBuffer">input buffer</param>
        /// <param name="responseBuffer">output http request buffer</param>
        /// <returns></returns>
        uint OnRequest(string method, string url, byte[] bodyBuffer, out byte[] responseBuffer);
    }
}
