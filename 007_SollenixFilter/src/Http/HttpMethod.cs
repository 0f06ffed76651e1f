/*
 * Holds HTTP and WebDAV request method names as string constants. It classifies a method string by
 * exact, case-sensitive comparison against those constants.
 */
namespace Sollenix.Filter.Http
{
    public static class HttpMethod
    {
        public const string HEAD = "HEAD";
        public const string GET = "GET";
        public const string POST = "POST";
        public const string PUT = "PUT";
        public const string DELETE = "DELETE";
        public const string TRACE = "TRACE";
        public const string OPTIONS = "OPTIONS";
        public const string CONNECT = "CONNECT";
        public const string PATCH = "PATCH";
        public const string PROPFIND = "PROPFIND";
        public const string PROPPATCH = "PROPPATCH";
        public const string MKCOL = "MKCOL";
        public const string COPY = "COPY";
        public const string MOVE = "MOVE";
        public const string LOCK = "LOCK";
        public const string UNLOCK = "UNLOCK";
        public const string REPORT = "REPORT";

        /// <summary>
        /// Returns true for POST, PUT, PATCH, DELETE and every WebDAV method. It returns false for
        /// GET, HEAD, TRACE, OPTIONS and CONNECT, for null, and for a lowercase name such as post.
        /// </summary>
        public static bool HasEntityBody(string method)
        {
            return method == POST ||
                   method == PUT ||
                   method == PATCH ||
                   method == DELETE ||
                   IsWebDavMethod(method);
        }

        /// <summary>
        /// Accepts exactly the seventeen constants above, the eight WebDAV names included; any
        /// other spelling or casing is invalid.
        /// </summary>
        public static bool IsValidMethod(string method)
        {
            return method == POST ||
                   method == HEAD ||
                   method == GET ||
                   method == PUT ||
                   method == DELETE ||
                   method == TRACE ||
                   method == OPTIONS ||
                   method == CONNECT ||
                   method == PATCH ||
                   IsWebDavMethod(method);
        }

        /// <summary>
        /// Matches the eight WebDAV names from PROPFIND through REPORT, and no others.
        /// </summary>
        public static bool IsWebDavMethod(string method)
        {
            return method == PROPFIND ||
                   method == PROPPATCH ||
                   method == MKCOL ||
                   method == COPY ||
                   method == MOVE ||
                   method == LOCK ||
                   method == UNLOCK ||
                   method == REPORT;
        }
    }
}
