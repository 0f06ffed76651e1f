/*
 * Sends HTTP POST requests to a Safe Browsing service point and turns the raw response bytes into
 * DataResponse, RedirectResponse or HashResponse objects. Every public request method goes through
 * the byte-array Post, which returns the body only for a 200 status and null otherwise. A
 * WebException is rethrown as SafebrowsingApiException with an error code mapped from the HTTP
 * status by GetErrorCode. Any other exception is wrapped with code Unknown, so callers see one
 * exception type carrying a code.
 */
namespace Sollenix.Safebrowsing {
	using System;
	using System.IO;
	using System.Net;
	using Commons.Network;
	using Commons.Utils;

	/// <summary>
	/// Represents safebrowsing API client.
	/// Before usage read http://code.google.com/intl/en/apis/safebrowsing/developers_guide_v2.html
	/// </summary>
	public class SafebrowsingApiClient {
		/// <summary>
		/// Supplies the data and hash request URIs; RequestRedirectData ignores it and posts to the
		/// URI it is given.
		/// </summary>
		readonly SafebrowsingApiServicePoint m_ApiServicePoint;
		
		/// <summary>
		/// Creates an instance of <see cref="SafebrowsingApiClient"/>
		/// </summary>
		/// <param name="apiServicePoint">Api service point</param>
		public SafebrowsingApiClient(SafebrowsingApiServicePoint apiServicePoint) {
			Logger.Verbose("Initializing SafebrowsingApiClient. Service point is {0}.", apiServicePoint);

			m_ApiServicePoint = apiServicePoint;

			Logger.Verbose("SafebrowsingApiClient has been initialized successfully.");
		}

		/// <summary>
		/// Requests data from Safebrowsing API http://code.google.com/intl/en/apis/safebrowsing/developers_guide_v2.html#GettingLatest
		/// </summary>
		/// <param name="dataRequest">Data request</param>
		public DataResponse RequestData(DataRequest dataRequest) {
			try {
				byte[] result = Post(m_ApiServicePoint.DataRequestUri, dataRequest.ToString());
				// An empty body is treated like a non-200 reply: no DataResponse is built and the
				// caller gets null.
				if (result == null || result.Length == 0) {
					return null;
				}

				return new DataResponse(result);
			} catch (WebException ex) {
				Logger.Warn("Error thrown while requesting data. Data request is {0}. Exception is {1}.", dataRequest, ex);
				// The status is read before wrapping, so callers can tell, for example, a 503
				// (ServiceUnavailable) from other failures.
				throw new SafebrowsingApiException("Error while requesting data", ex, GetErrorCode(ex));
			} catch (Exception ex) {
				throw new SafebrowsingApiException(string.Format("Unexpected exception while requesting data. Data request is: {0}", dataRequest), ex);
			}
		}

		/// <summary>
		/// Requests chunks data from redirect url
		/// </summary>
		/// <param name="redirectUrl">Url which specify where the client shoud go to retrieve the associated data</param>
		public RedirectResponse RequestRedirectData(Uri redirectUrl) {
			try {
                // Posts an empty body. Unlike RequestData, only a null result is short-circuited,
                // so a zero-length reply still reaches the RedirectResponse constructor.
                byte[] result = Post(redirectUrl, String.Empty);
				if (result == null) {
					return null;
				}

				return new RedirectResponse(result);
			} catch (WebException ex) {
				Logger.Warn("Error thrown while requesting chunks data from redirect url {0}. Exception is {1}.", redirectUrl, ex);
				throw new SafebrowsingApiException("Error while requesting data", ex, GetErrorCode(ex));
			} catch (Exception ex) {
				Logger.Warn("Error thrown while requesting chunks data from redirect url {0}. Exception is {1}.", redirectUrl, ex);
				throw new SafebrowsingApiException(string.Format("Unexpected exception while requesting chunks data from redirect url: {0}", redirectUrl), ex);
			}
		}

		/// <summary>
		/// Requests hashes from Safebrowsing API http://code.google.com/intl/en/apis/safebrowsing/developers_guide_v2.html#FullHashRequest
		/// </summary>
		/// <param name="hashRequest">Request to server to check hash prefix</param>
		public HashResponse RequestHash(HashRequest hashRequest) {
			try{
				// The hash request is sent as raw bytes from ToBytes through the byte-array
				// overload, so it bypasses the verbose logging and text encoding of the string
				// overload.
				byte[] result = Post(m_ApiServicePoint.HashRequestUri, hashRequest.ToBytes());
				if (result == null) {
					return null;
				}

				return new HashResponse(result);
			} catch (WebException ex) {
				Logger.Warn("Error thrown while requesting hashes. Hash request: {0}. Exception: {1}.", hashRequest, ex);
				throw new SafebrowsingApiException("Error while requesting hashes", ex, GetErrorCode(ex));
			} catch (Exception ex) {
				Logger.Warn("Error while requesting full hashes. Hash request: {0}. Exception: {1}", hashRequest, ex);
				throw new SafebrowsingApiException("Unexpected exception while requesting full hashes", ex);
			}
		}

		byte[] Post(Uri uri, string postdata) {
			Logger.Verbose("POST {0}. Post data: {1}", uri, postdata);
			// Text bodies are encoded with SafebrowsingUtils.DefaultEncoding before the byte-array
			// overload sends them.
			return Post(uri, SafebrowsingUtils.DefaultEncoding.GetBytes(postdata));
		}

		byte[] Post(Uri uri, byte[] postdata) {
			var request = (HttpWebRequest)WebRequest.Create(uri);
			request.Method = "POST";
			// The body length is declared up front and chunked transfer is off, so the exact byte
			// count must match what is written below.
			request.ContentLength = postdata.Length;
			request.UseDefaultCredentials = true;
			request.Proxy = GlobalProxy.Instance;
			request.SendChunked = false;
			// Redirects are not followed automatically, so the status returned here is the one
			// this method checks.
			request.AllowAutoRedirect = false;

			using (var reqStream = request.GetRequestStream()) {
				reqStream.Write(postdata, 0, postdata.Length);
				reqStream.Flush();

				using (var response = (HttpWebResponse)request.GetResponse()) {
					// Any status other than 200 that GetResponse returns without throwing yields
					// null instead of a body.
					if (response.StatusCode == HttpStatusCode.OK) {
						using (var responseStream = response.GetResponseStream()) {
							// The body is read completely here, before the response and request
							// streams are disposed.
							return SafebrowsingUtils.ReadToEnd(responseStream);
						}
					}

					return null;
				}
			}
		}

		/// <summary>
		/// Converts exception to error code
		/// </summary>
		/// <param name="exception">Exception</param>
		/// <returns>Converted error code</returns>
		public static SafebrowsingErrorCode GetErrorCode(WebException exception) {			
			// Only an HTTP response carries a status. A null exception, a WebException with no
			// response (such as a connection failure), or a non-HTTP response all map to Unknown.
			if (exception != null && exception.Response != null && exception.Response is HttpWebResponse) {
				var httpResponse = (HttpWebResponse)exception.Response;
				switch (httpResponse.StatusCode) {
					case HttpStatusCode.BadRequest:
						return SafebrowsingErrorCode.BadRequest;
					case HttpStatusCode.Unauthorized:
						return SafebrowsingErrorCode.NotAuthorized;					
					case HttpStatusCode.Forbidden:
						return SafebrowsingErrorCode.Forbidden;
					case HttpStatusCode.ServiceUnavailable:
						return SafebrowsingErrorCode.ServiceUnavailable;
					case HttpStatusCode.HttpVersionNotSupported:
						return SafebrowsingErrorCode.HttpVersionNotSupported;
				}
			}

			// Statuses not listed above, such as 404 or 500, also fall through to Unknown.
			return SafebrowsingErrorCode.Unknown;
		}
	}

	/// <summary>
	/// Represents safebrowsing API exception
	/// </summary>
	public class SafebrowsingApiException : ApplicationException {
		/// <summary>
		/// All three other constructors chain to this one, defaulting the inner exception to null
		/// and the code to Unknown.
		/// </summary>
		internal SafebrowsingApiException(string message, Exception innerException, SafebrowsingErrorCode errorCode) : base(message, innerException) {
			ErrorCode = errorCode;
		}

		internal SafebrowsingApiException(string message, SafebrowsingErrorCode errorCode) : this(message, null, errorCode) { }

		internal SafebrowsingApiException(string message, Exception innerException) : this(message, innerException, SafebrowsingErrorCode.Unknown) { }

		internal SafebrowsingApiException(string message) : this(message, null, SafebrowsingErrorCode.Unknown) { }

		/// <summary>
		/// Error code
		/// </summary>
		public SafebrowsingErrorCode ErrorCode { get; private set; }
	}
}
