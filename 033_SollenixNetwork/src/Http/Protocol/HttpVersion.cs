/*
 * Names the HTTP/1.0 and HTTP/1.1 version strings and checks a version by exact, case-sensitive
 * match, so "http/1.1" or null gives false.
 */
namespace Sollenix.Network.Http.Protocol
{
    public class HttpVersion
    {
        public const string HTTP_VERSION_1_1 = "HTTP/1.1";
        public const string HTTP_VERSION_1_0 = "HTTP/1.0";

        public static bool IsSupportedVersion(string httpVersion)
        {
            return HTTP_VERSION_1_0.Equals(httpVersion) || HTTP_VERSION_1_1.Equals(httpVersion);
        }
    }
}
