namespace Sollenix.Network.Http.Protocol
{
	/// <summary>
	/// Http request headers list class
	/// </summary>
	public class HttpRequestHeader
	{
		/// <summary>
		/// Accept
		/// </summary>
		public const string ACCEPT = "Accept";

		/// <summary>
		/// Accept-Charset
		/// </summary>
		public const string ACCEPT_CHARSET = "Accept-Charset";

		/// <summary>
		/// Accept-Encoding
		/// </summary>
		public const string ACCEPT_ENCODING = "Accept-Encoding";

		/// <summary>
		/// Accept-Language
		/// </summary>
		public const string ACCEPT_LANGUAGE = "Accept-Language";

		/// <summary>
		/// Accept-Ranges
		/// </summary>
		public const string ACCEPT_RANGES = "Accept-Ranges";

		/// <summary>
		/// Authorization
		/// </summary>
		public const string AUTHORIZATION = "Authorization";

		/// <summary>
		/// Cache-Control
		/// </summary>
		public const string CACHE_CONTROL = "Cache-Control";

		/// <summary>
		/// Connection
		/// </summary>
		public const string CONNECTION = "Connection";

		/// <summary>
		/// Proxy-Connection
		/// </summary>
		public const string PROXY_CONNECTION = "Proxy-Connection";

		/// <summary>
		/// Keep-Alive
		/// </summary>
		public const string KEEP_ALIVE = "Keep-Alive";

		/// <summary>
		/// Cookie
		/// </summary>
		public const string COOKIE = "Cookie";

		/// <summary>
		/// Content-Length
		/// </summary>
		public const string CONTENT_LENGTH = "Content-Length";

		/// <summary>
		/// Content-Type
		/// </summary>
		public const string CONTENT_TYPE = "Content-Type";

		/// <summary>
		/// Date
		/// </summary>
		public const string DATE = "Date";

		/// <summary>
		/// Expect
		/// </summary>
		public const string EXPECT = "Expect";

		/// <summary>
		/// From
		/// </summary>
		public const string FROM = "From";

		/// <summary>
		/// Host
		/// </summary>
		public const string HOST = "Host";

		/// <summary>
		/// If-Match
		/// </summary>
		public const string IF_MATCH = "If-Match";

		/// <summary>
		/// If-Modified-Since
		/// </summary>
		public const string IF_MODIFIED_SINCE = "If-Modified-Since";

		/// <summary>
		/// If-None-Match
		/// </summary>
		public const string IF_NONE_MATCH = "If-None-Match";

		/// <summary>
		/// If-Range
		/// </summary>
		public const string IF_RANGE = "If-Range";

		/// <summary>
		/// If-Unmodified-Since
		/// </summary>
		public const string IF_UNMODIFIED_SINCE = "If-Unmodified-Since";

		/// <summary>
		/// Max-Forwards
		/// </summary>
		public const string MAX_FORWARDS = "Max-Forwards";

		/// <summary>
		/// Pragma
		/// </summary>
		public const string PRAGMA = "Pragma";

		/// <summary>
		/// Proxy-Authorization
		/// </summary>
		public const string PROXY_AUTHORIZATION = "Proxy-Authorization";

		/// <summary>
		/// Range
		/// </summary>
		public const string RANGE = "Range";

		/// <summary>
		/// Referer
		/// </summary>
		public const string REFERER = "Referer";

		/// <summary>
		/// TE
		/// </summary>
		public const string TE = "TE";

		/// <summary>
		/// Upgrade
		/// </summary>
		public const string UPGRADE = "Upgrade";

		/// <summary>
		/// User-Agent
		/// </summary>
		public const string USER_AGENT = "User-Agent";

		/// <summary>
		/// Via
		/// </summary>
		public const string VIA = "Via";

		/// <summary>
		/// Warning
		/// </summary>
		public const string WARNING = "Warning";

		/// <summary>
		/// X-Requested-With
		/// </summary>
		public const string X_REQUESTED_WITH = "X-Requested-With";
	}
}
