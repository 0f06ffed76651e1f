namespace Sollenix.Network.Http.Protocol
{
    /// <summary>
    /// HTTP method
    /// </summary>
    /// <see cref="http://tools.ietf.org/html/rfc2616#section-5.1"/>
    public static class HttpMethod
    {
        /// <summary>
        /// The HEAD method is identical to GET except that the server MUST NOT return a message-body 
        /// in the response.
        /// </summary>
        public const string HEAD = "HEAD";

        /// <summary>
        /// The GET method means retrieve whatever information (in the form of an entity) is identified 
        /// by the Request-URI. 
        /// </summary>
        public const string GET = "GET";

        /// <summary>
        /// The POST method is used to request that the origin server accept the entity enclosed in the 
        /// request as a new subordinate of the resource identified by the Request-URI in the Request-Line. 
        /// </summary>
        public const string POST = "POST";

        /// <summary>
        /// The PUT method requests that the enclosed entity be stored under the supplied Request-URI. 
        /// </summary>
        public const string PUT = "PUT";

        /// <summary>
        /// The DELETE method requests that the origin server delete the resource identified by the 
        /// Request-URI
        /// </summary>
        public const string DELETE = "DELETE";

        /// <summary>
        /// The TRACE method is used to invoke a remote, application-layer loop- back of the request message. 
        /// </summary>
        public const string TRACE = "TRACE";

        /// <summary>
        /// The OPTIONS method represents a request for information about the communication options available 
        /// on the request/response chain identified by the Request-URI
        /// </summary>
        public const string OPTIONS = "OPTIONS";

        /// <summary>
        /// This specification reserves the method name CONNECT for use with a proxy that can dynamically 
        /// switch to being a tunnel
        /// </summary>
        public const string CONNECT = "CONNECT";

        #region PATCH

        /// <summary>
        /// The PATCH method requests that a set of changes described in the request entity be applied to the 
        /// resource identified by the Request-URL.
        /// </summary>
        /// <see cref="http://tools.ietf.org/html/rfc5789#section-2"/>
        public const string PATCH = "PATCH";
        #endregion

        #region WebDAV

        /// <summary>
        /// Retrieve properties defined on the resource identified by the Request-URI, if the resource does not have any internal members.
        /// </summary>
        public const string PROPFIND = "PROPFIND";

        /// <summary>
        /// Set and/or remove properties defined on the resource identified by the Request-URI, if the resource does not have any internal members.
        /// </summary>
        public const string PROPPATCH = "PROPPATCH";

        /// <summary>
        /// The MKCOL method is used to create a new collection.
        /// </summary>
        public const string MKCOL = "MKCOL";

        /// <summary>
        /// The COPY method creates a duplicate of the source resource identified by the Request-URI, at the destination resource identified by the URI in the Destination header.
        /// </summary>
        public const string COPY = "COPY";

        /// <summary>
        /// The MOVE method moves the resource identified by the Request-URI to the URI in the Destination header.
        /// </summary>
        public const string MOVE = "MOVE";

        /// <summary>
        /// The LOCK method is used to take out a lock of any access type
        /// </summary>
        public const string LOCK = "LOCK";

        /// <summary>
        /// The UNLOCK method removes the lock identified by the lock token in the Lock-Token header.
        /// </summary>
        public const string UNLOCK = "UNLOCK";
        #endregion

        /// <summary>
        /// Determines whether specified HTTP method can have body containing user posted 
        /// data or any other HTTP entity.
        /// </summary>
        public static bool HasEntityBody(string method)
        {
            // Only these methods have their request body forwarded or parsed; GET, DELETE and the
            // rest are taken to have none.
            return method == POST || method == PUT || method == PATCH || IsWebDavMethod(method);
        }

        /// <summary>
        /// Determines whether this method is a valid HTTP method according to the RFC 2616
        /// and PATCH RFC.
        /// </summary>
        /// <remarks>
        /// http://www.w3.org/Protocols/rfc2616/rfc2616-sec5.html#sec5.1.1
        /// </remarks>
        public static bool IsValidMethod(string method)
        {
            // The comparison is exact and case-sensitive, so callers must pass the method in upper
            // case; WebDAV verbs fail this check.
            return method == POST ||
                   method == HEAD ||
                   method == GET ||
                   method == PUT ||
                   method == DELETE ||
                   method == TRACE ||
                   method == OPTIONS ||
                   method == CONNECT ||
                   method == PATCH;
        }

        /// <summary>
        /// Determines whether this method is a WebDAV method according to the RFC 2518
        /// </summary>
        /// <remarks>
        /// http://www.ietf.org/rfc/rfc2518.txt
        /// </remarks>
        public static bool IsWebDavMethod(string method)
        {
            return method == PROPFIND ||
                   method == PROPPATCH ||
                   method == MKCOL ||
                   method == COPY ||
                   method == MOVE ||
                   method == LOCK ||
                   method == UNLOCK;
        }
    }
}
