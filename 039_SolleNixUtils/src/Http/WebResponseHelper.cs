namespace SolleNix.Utils.Http
{
    using System.Net;

    /// <summary>
    /// Reads an HTTP response's status code as a number (the native callbacks pass it on as such).
    /// </summary>
    public static class WebResponseHelper
    {
        public static int GetStatusCode(HttpWebResponse response)
        {
            return (int)response.StatusCode;
        }

        /// <summary>
        /// A response that is not HTTP has no status code: 0.
        /// </summary>
        public static int GetStatusCode(WebResponse response)
        {
            return response is HttpWebResponse httpResponse ? GetStatusCode(httpResponse) : 0;
        }
    }
}
