namespace Sollenix.Http.Protocol
{
    /// <summary>
    /// Http protocol version.
    /// </summary>
    public class HttpVersion
    {
        /// <summary>
        /// HTTP/1.1
        /// </summary>
        public const string HTTP_VERSION_1_1 = "HTTP/1.1";

        /// <summary>
        /// HTTP/1.0
        /// </summary>
        public const string HTTP_VERSION_1_0 = "HTTP/1.0";

        /// <summary>
        /// Only exact, case-sensitive "HTTP/1.0" and "HTTP/1.1" match; null and "HTTP/2" are
        /// rejected.
        /// </summary>
        public static bool IsSupportedVersion(string httpVersion)
        {
            return HTTP_VERSION_1_0.Equals(httpVersion) || HTTP_VERSION_1_1.Equals(httpVersion);
        }
    }
}
