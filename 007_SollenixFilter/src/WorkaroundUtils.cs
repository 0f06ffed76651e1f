namespace Sollenix.Filter
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Sollenix.Commons.Network;
	using Sollenix.Filter.Http;
	using Sollenix.Http.Protocol;

	/// <summary>
	/// Workarounds
	/// </summary>
	public class WorkaroundUtils
	{
		/// <summary>
		/// Workaround for #77
		/// ExtensionInput.extension is undefined, message: "Header is not valid. Header Name: TE Header Value: trailers"
		/// Extension should manipulate with only supported Accept-Encoding header values
		/// </summary>
		/// <param name="request">HTTP request</param>
		/// <param name="filteringContext">Filtering context</param>
		public static void TransformHttpRequest(HttpRequest request, FilteringContext filteringContext)
		{
			// for some reason, Extension throws exception on "Accept-Encoding: identity" value
			// so we need set this Accept-Encoding proper value ("gzip, deflate" substitution)
			if (request.AcceptEncoding != null && !request.AcceptEncoding.Trim().Equals("identity", StringComparison.InvariantCultureIgnoreCase))
			{
				bool containsBrotliSupport = request.AcceptEncoding.Contains("br");

				request.AcceptEncoding = "gzip, deflate";

				if (containsBrotliSupport)
				{
					request.AcceptEncoding += ", br";
				}
			}

			// these headers can't pass Extension manipulation
			// TE: trailers => Extension throws an exception
			request.Headers.RemoveHeader("TE");

			// Workaround for #395: Unhandled exception on response to request with Expect: 100-continue header.
			request.Headers.RemoveHeader("Expect");

			if (!FilteringServiceLocator.FilteringManager.ShouldSuppressBrowserCache)
			{
				return;
			}

			// Workaround for #220 and #264
			// Cache-related headers are stripped for requests of other content types.
			bool shouldBeProcessed =
				filteringContext.IsContentType(ContentType.Document) ||
				filteringContext.IsContentType(ContentType.Image) ||
				filteringContext.IsContentType(ContentType.Script) ||
				filteringContext.IsContentType(ContentType.Stylesheet) ||
				filteringContext.IsContentType(ContentType.Media);

			if (shouldBeProcessed)
			{
				return;
			}

			request.Headers.RemoveHeader("If-Modified-Since");
			request.Headers.RemoveHeader("If-Unmodified-Since");
			request.Headers.RemoveHeader("If-None-Match");
			request.Headers.RemoveHeader("If-Match");
			request.Headers.RemoveHeader("If-Range");
		}

		/// <summary>
		/// Checks whether the specified HTTP response is valid
		/// </summary>
		/// <param name="response">HTTP response</param>
		/// <param name="request">HTTP request</param>
		/// <returns>True if given response is a part of valid response</returns>
		public static bool CheckIsResponseValid(HttpResponse response, HttpRequest request)
		{
			// Ignore responses with 100 status code unless the request expects them
			return response != null && (response.StatusCode != 100 || (response.StatusCode == 100 && request.IsExpectContinue));
		}

		/// <summary>
		/// HTTP Alternate-Protocol response header is an Alt-Svc but before the HTTP2 standard was finalized.
		/// Alt-Svc allows a specific resource located on a host to be available over a different protocol configuration.
		/// Main idea of this method is to disable all http responses which can lead to opening unsupported protocols.
		/// Suppress http2 upgrade response headers because http2 proxying does nothing.
		/// </summary>
		/// <param name="response">Current http response</param>
		public static void RemoveUnsupported(HttpResponse response)
		{
			if (response == null)
			{
				return;
			}

			response.Headers.RemoveHeader("Alternate-Protocol");

			if (response.IsHttp2Upgrade)
			{
				SuppressHttp2Upgrade(response);
			}
		}

		/// <summary>
		/// If the message contains http2 upgrade headers, we should remove them.
		/// </summary>
		/// <param name="http">Current http instance.</param>
		private static void SuppressHttp2Upgrade(HttpBase http)
		{
			http.Headers.RemoveHeader("Upgrade");
			var connectionHeaderValue = http.Connection;
			if (string.IsNullOrEmpty(connectionHeaderValue))
			{
				return;
			}

			var connectionValues = connectionHeaderValue.Split(',', ';', ' ').ToList();

			var upgradeValue = connectionValues.FirstOrDefault(x =>
				!string.IsNullOrEmpty(x) && x.Trim().Equals("Upgrade", StringComparison.InvariantCultureIgnoreCase));

			if (string.IsNullOrEmpty(upgradeValue))
			{
				return;
			}

			connectionValues.Remove(upgradeValue);
			connectionValues = connectionValues.Where(x => !string.IsNullOrEmpty(x) && !string.IsNullOrWhiteSpace(x)).ToList();
			if (connectionValues.Count == 0)
			{
				http.Headers.RemoveHeader("Connection");
			}
			else
			{
				http.Connection = string.Join(",", connectionValues).Trim();
			}
		}
	}
}
