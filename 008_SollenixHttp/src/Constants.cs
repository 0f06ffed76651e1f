/*
 * Holds the URL scheme prefixes for plain and TLS HTTP.
 */
namespace Sollenix.Http
{
    public static class Constants
    {
        public const string HTTPS_PREFIX = "https://";
        public const string HTTP_PREFIX = "http://";
    }
}
