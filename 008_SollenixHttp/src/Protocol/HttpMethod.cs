/*
 * Names the HTTP request methods as string constants and classifies a method string. It answers
 * three questions: whether the method may carry a body, whether it is one of the nine standard
 * methods, and whether it is a WebDAV method. All checks are exact, case-sensitive comparisons, so
 * "get" matches nothing.
 */
namespace Sollenix.Http.Protocol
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

        /// <summary>
        /// Returns true if this method can have entity-body
        /// </summary>
        /// <param name="method">Http message</param>
        /// <returns></returns>
        public static bool HasEntityBody(string method)
        {
            // True for POST, PUT, PATCH, DELETE and the seven WebDAV methods. It is false for GET,
            // HEAD, TRACE, OPTIONS and CONNECT.
            return method == POST || method == PUT || method == PATCH || method == DELETE || IsWebDavMethod(method);
        }

        public static bool IsValidMethod(string method)
        {
            // Excludes the WebDAV methods. For example, PROPFIND gives false here, even though
            // HasEntityBody returns true for it.
            return method == POST || method == HEAD || method == GET
                   || method == PUT || method == DELETE || method == TRACE
                   || method == OPTIONS || method == CONNECT || method == PATCH;
        }

        public static bool IsWebDavMethod(string method)
        {
            return method == PROPFIND || method == PROPPATCH || method == MKCOL || method == COPY || method == MOVE
                   || method == LOCK || method == UNLOCK;
        }
    }
}
