/*
 * Gathers HTTP status code numbers as SC_ constants and a few reason phrases as SD_ constants.
 * HasEntityBody decides from a status code alone whether a response can carry a body. The class
 * keeps no state; everything in it is either a compile-time constant or a pure static check.
 */
namespace Sollenix.Http.Protocol
{
    /// <summary>
    /// Http status codes
    /// See http://en.wikipedia.org/wiki/List_of_HTTP_status_codes
    /// </summary>
    public class StatusCode
    {
        /// <summary>
        /// Informational codes. All three are in HasEntityBody's list of codes without a body.
        /// </summary>
        public const int SC_100_CONTINUE = 100;
        public const int SC_101_SWITCHING_PROTOCOLS = 101;
        public const int SC_102_PROCESSING = 102; //WebDAV

        /// <summary>
        /// The SD_ strings are reason phrases for only some codes. Callers pair them with the
        /// matching SC_ value by hand, as in a status line built from 200 and "OK".
        /// </summary>
        public const int SC_200_OK = 200;
        public const string SD_200_OK = "OK";
        /// <summary>
        /// A second reason phrase for code 200. It has no code constant of its own and goes with
        /// SC_200_OK.
        /// </summary>
        public const string SD_200_CONNECTION_ESTABLISHED = "Connection established";
        public const int SC_201_CREATED = 201;
        public const int SC_202_ACCEEPTED = 202;
        public const int SC_203_NON_AUTHORITATIVE_INFORMATION = 203;
        /// <summary>
        /// 204 and 205 are both in HasEntityBody's list of codes without a body.
        /// </summary>
        public const int SC_204_NO_CONTENT = 204;
        public const string SD_204_NO_CONTENT = "No Content";
        public const int SC_205_RESET_CONTENT = 205;
        public const int SC_206_PARTIAL_CONTENT = 206;
        public const int SC_207_MULTI_STATUS = 207;
        public const int SC_208_ALREADY_REPORTED = 208;
        public const int SC_226_IM_USED = 226;

        public const int SC_300_MULTIPLE_CHOICES = 300;
        public const int SC_301_MOVED_PERMANENTLY = 301;
        public const int SC_302_FOUND = 302;
        public const string SD_302_FOUND = "Found";
        public const int SC_303_SEE_OTHER = 303;
        /// <summary>
        /// 304 is the only 3xx code that HasEntityBody treats as having no body. Every other
        /// redirect code counts as able to carry one.
        /// </summary>
        public const int SC_304_NOT_MODIFIED = 304;
        public const string SD_304_NOT_MODIFIED = "Not Modified";
        public const int SC_305_USE_PROXY = 305;
        public const int SC_306_SWITCH_PROXY = 306;
        public const int SC_307_TEMPORARY_REDIRECT = 307;
        public const int SC_308_PERMANENT_REDIREECT = 308;

        /// <summary>
        /// Client error codes. Of these, only 404 has a matching SD_ phrase.
        /// </summary>
        public const int SC_400_BAD_REQUEST = 400;
        public const int SC_401_UNAUTHORIZED = 401;
        public const int SC_402_PAYMENT_REQUIRED = 402;
        public const int SC_403_FORBIDDEN = 403;
        public const int SC_404_NOT_FOUND = 404;
        public const string SD_404_NOT_FOUND = "Not Found";
        public const int SC_405_METHOD_NOT_ALLOWED = 405;
        public const int SC_406_NOT_ACCEPTABLE = 406;
        public const int SC_407_PROXY_AUTHORIZATION_REQUIRED = 407;
        public const int SC_408_REQUEST_TIMEOUT = 408;
        public const int SC_409_CONFLICT = 409;
        public const int SC_410_GONE = 410;
        public const int SC_411_LENGTH_REQUIRED = 411;
        public const int SC_412_PRECONDITION_FAILED = 412;
        public const int SC_413_REQUEST_ENTITY_TOO_LARGE = 413;
        public const int SC_414_REQUEST_URI_TOO_LONG = 414;
        public const int SC_415_UNSUPPORTED_MEDIA_TYPE = 415;
        public const int SC_416_REQUESTED_RANGE_NOT_SATISFIABLE = 416;
        public const int SC_417_EXPECTATION_FAILED = 417;
        public const int SC_418_I_AM_A_TEAPOT = 418;
        public const int SC_419_AUTHENTICATION_TIMEOUT = 419;
        public const int SC_420_ENHANCE_YOUR_CALM = 420;//Twitter
        public const int SC_422_UNPROCESSABLE_ENTITY = 422;
        public const int SC_423_LOCKED = 423; //WebDAV
        public const int SC_424_FAILED_DEPENDENCY = 424; //WebDAV
        public const int SC_425_UNORDERED_COLLECTION = 425;
        public const int SC_426_UPGRADE_REQUIRED = 426;
        public const int SC_428_PRECONDITION_REQUIRED = 428; //Draft-nottingham-http-new-status-04
        public const int SC_429_TOO_MANY_REQUESTS = 429;
        public const int SC_431_REQUEST_HEADER_FIELDS_TOO_LARGE = 431;
        public const int SC_444_NO_RESPONSE = 444; //Nginx
        public const int SC_449_RETRY_WITH = 449; //Microsoft
        public const int SC_450_BLOCKED_BY_WINDOWS_PARENTAL_CONTROLS = 450; //Microsoft
        public const int SC_451_UNAVAILABLE_FOR_LEGAL_REASONS = 451; //Draft-ietf-httpbis-legally-restricted-status-00
        public const int SC_494_REQUEST_HEADER_TOO_LARGE = 494;//Nginx
        public const int SC_495_CERT_ERROR = 495;//Nginx
        public const int SC_496_NO_CERT = 496;//Nginx
        public const int SC_497_HTTP_OR_HTTPS = 497;//Nginx
        public const int SC_499_CLIENT_CLOSED_REQUEST = 499;//Nginx

        /// <summary>
        /// Server error codes. Only 500 and 502 have SD_ phrases.
        /// </summary>
        public const int SC_500_INTERNAL_SERVER_ERROR = 500;
        public const string SD_500_INTERNAL_SERVER_ERROR = "Internal Server Error";
        public const int SC_501_NOT_IMPLEMENTED = 501;
        public const int SC_502_BAD_GATEWAY = 502;
        public const string SD_502_BAD_GATEWAY = "Bad Gateway";
        public const int SC_503_SERVICE_UNAVAILABLE = 503;
        public const int SC_504_GATEWAY_TIMEOUT = 504;
        public const int SC_505_HTTP_VERSION_NOT_SUPPORTED = 505;
        public const int SC_506_VARIANT_ALSO_NEGOTIATES = 506;
        public const int SC_507_INSUFFICIENT_STORAGE = 507; //WebDAV
        public const int SC_508_LOOP_DETECTED = 508; //WebDAV
        public const int SC_509_BANDWIDTH_LIMIT_EXCEEDED = 509; //Apache bw/limited extension
        public const int SC_510_NOT_EXTENDED = 510;
        public const int SC_511_NETWORK_AUTHENTICATION_REQUIRED = 511;
        public const int SC_598_NETWORK_READ_TIMEOUT_ERROR = 598; //Microsoft
        public const int SC_599_NETWORK_CONNECT_TIMEOUT_ERROR = 599; //Microsoft

        /// <summary>
        /// Returns false for exactly six codes: 100, 101, 102, 204, 205 and 304. Every other int
        /// returns true, including codes with no constant here and values outside the usual range;
        /// for example, HasEntityBody(204) is false, while HasEntityBody(206), HasEntityBody(103)
        /// and HasEntityBody(0) are all true. Only the code is looked at, so nothing about the
        /// request that caused the response changes the answer.
        /// </summary>
        public static bool HasEntityBody(int statusCode)
        {
            return statusCode != SC_100_CONTINUE
                   && statusCode != SC_101_SWITCHING_PROTOCOLS
                   && statusCode != SC_102_PROCESSING
                   && statusCode != SC_204_NO_CONTENT
                   && statusCode != SC_205_RESET_CONTENT
                   && statusCode != SC_304_NOT_MODIFIED;
        }
    }
}
