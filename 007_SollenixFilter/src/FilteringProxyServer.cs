/*
 * Extends the HTTP proxy so that each request passes URL rules and a Safebrowsing lookup before it
 * is forwarded, and HTML or JavaScript responses can be rewritten or blocked before they reach the
 * browser. HandleRequest creates a FilteringContext and a statistics object and stores them in the
 * per-request context. The later hooks ProcessHttpRequest, WriteResponse and ProcessTcpRequest
 * read them back from there, so they depend on HandleRequest having run first. Paths under the
 * local ajax prefix go to servlets instead of being proxied. After a request, including a failed
 * one, RequestProcessed reports the filtering context and byte counts.
 */
using System;
using System.Linq;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;
using Sollenix.Domain;
using Sollenix.Http.Server;
using Sollenix.Http.Server.Proxy;
using Sollenix.Filter.Properties;
using Sollenix.Filter.Servlets;
using Sollenix.Html;
using Sollenix.Safebrowsing;

namespace Sollenix.Filter
{
	/// <summary>
	/// ProxyServer with filtering capabilities
	/// </summary>
	public class FilteringProxyServer : HttpProxyServer
	{
		/// <summary>
		/// Key under which HandleRequest stores the FilteringContext; ProcessHttpRequest,
		/// WriteResponse and IsFilteredJs cast the stored value back, so every read must use this
		/// same key.
		/// </summary>
		private const string FILTERING_CONTEXT_KEY = "filteringContext";

		/// <summary>
		/// Case-insensitive regexes built from wildcards and tested by IsServletRequest. Only the
		/// prefix mapping from the constructor is stored here, so any path under that prefix counts
		/// as a servlet request, and the choice of servlet is left to AddServletWithMapping.
		/// </summary>
		private readonly List<Regex> m_ServletMappings = new List<Regex>();
		private readonly WebFilteringModule m_WebFilteringModule;

		/// <summary>
		/// Subscribes to StaticResourceManagerChanged and reads BrowserApi, so the module's web
		/// resources must already exist when the proxy is built.
		/// </summary>
		public FilteringProxyServer(WebFilteringModule webFilteringModule, int port)
			: base(port)
		{
			m_WebFilteringModule = webFilteringModule;

			ErrorPageFormat = Resources.error_page;

			AddServletMapping("/sollenix-ajax-crossdomain-hack/*");

			var connector = new Connector(port);
			AddConnector(connector);

			// The static servlet keeps the resource manager it was given, so this subscription is
			// what lets a replaced manager take effect.
			m_WebFilteringModule.WebResourcesModule.StaticResourceManagerChanged += OnStaticResourceManagerChanged;
			AddServletWithMapping("/sollenix-ajax-crossdomain-hack/assistant*", new StaticContentServlet(m_WebFilteringModule.WebResourcesModule.StaticResourceManager));
			AddServletWithMapping("/sollenix-ajax-crossdomain-hack/api*", new BrowserApiServlet(m_WebFilteringModule.WebResourcesModule.BrowserApi));
		}

		private void AddServletMapping(string mappingWildcard)
		{
			m_ServletMappings.Add(new Regex(StringUtils.WildcardToRegex(mappingWildcard), RegexOptions.IgnoreCase));
		}

		#region Statistics

		public event EventHandler<FilteredRequestEventArgs> RequestProcessed;

		/// <summary>
		/// Raises RequestProcessed only when there are subscribers and statistics. HandleRequest
		/// calls this from its finally block, so after a failed request it runs after
		/// OnRequestError and subscribers get two events for that request.
		/// </summary>
		protected virtual void OnRequestProcessed(FilteringContext filteringContext, ProxyRequestStatistics proxyRequestStatistics, HttpServerContext context)
		{
			var ev = RequestProcessed;
			if (ev != null && proxyRequestStatistics != null)
			{
				var argz = new FilteredRequestEventArgs(filteringContext, proxyRequestStatistics.BytesReceived, 
					proxyRequestStatistics.BytesSent, context.Response.ContentDisposition);
				ev(this, argz);
			}
		}

		/// <summary>
		/// Reports the exception in place of the content disposition; called only from the catch in
		/// HandleRequest.
		/// </summary>
		protected virtual void OnRequestError(FilteringContext filteringContext, ProxyRequestStatistics proxyRequestStatistics, Exception ex)
		{
			var ev = RequestProcessed;
			if (ev != null && proxyRequestStatistics != null)
			{
				var argz = new FilteredRequestEventArgs(filteringContext, proxyRequestStatistics.BytesReceived, proxyRequestStatistics.BytesSent, ex);
				ev(this, argz);
			}
		}
		#endregion

		#region Servlets request

		/// <summary>
		/// Removes and re-adds the assistant servlet so that it serves from the current
		/// StaticResourceManager instead of the one captured earlier.
		/// </summary>
		private void OnStaticResourceManagerChanged(object sender, EventArgs eventArgs)
		{
			DeleteServletWithMapping("/sollenix-ajax-crossdomain-hack/assistant*");
			AddServletWithMapping("/sollenix-ajax-crossdomain-hack/assistant*", new StaticContentServlet(m_WebFilteringModule.WebResourcesModule.StaticResourceManager));
		}

		protected override bool IsServletRequest(HttpRequest request)
		{
			// Only AbsolutePath is matched, so the query string never affects routing;
			// "/sollenix-ajax-crossdomain-hack/api?x=1" matches the prefix pattern.
			return m_ServletMappings.Any(regex => regex.IsMatch(request.RequestUri.AbsolutePath));
		}

		#endregion

		#region Main Handle Request

		protected override void BeforeSendRequest(HttpServerContext context, HttpWebRequest request)
		{
			base.BeforeSendRequest(context, request);

			// When the browser sent any Accept-Encoding, the upstream request is limited to gzip
			// and deflate whatever it listed; an absent or empty header is left untouched.
			var acceptEncoding = request.Headers[HttpRequestHeader.AcceptEncoding];
			if (!string.IsNullOrEmpty(acceptEncoding))
			{
				request.Headers[HttpRequestHeader.AcceptEncoding] = "gzip, deflate";
			}
		}

		protected override void HandleRequest(HttpServerContext context)
		{
			// The request may be null here, so the referer falls back to null instead of throwing.
			var referer = context.Request == null ? null : context.Request.Referer;
			var filteringContext = new FilteringContext(GetRequestUrlWithPrefix(context), referer);
			var proxyRequestStatistics = new ProxyRequestStatistics();

			// Stored before base.HandleRequest so the overridden hooks it calls can fetch them by
			// key.
			context[FILTERING_CONTEXT_KEY] = filteringContext;
			context["stats"] = proxyRequestStatistics;
			try
			{
				base.HandleRequest(context);
			}
			catch (Exception ex)
			{
				// The error is reported and then rethrown with throw, which keeps the original
				// stack trace for the base server.
				OnRequestError(filteringContext, proxyRequestStatistics, ex);
				throw;
			}
			finally
			{
				OnRequestProcessed(filteringContext, proxyRequestStatistics, context);
			}
		}

		/// <summary>
		/// Tunnels the connection as raw TCP to the resolved host endpoint, bypassing HTTP
		/// filtering, and adds the tunnel's byte counts to the statistics stored under "stats" by
		/// HandleRequest.
		/// </summary>
		private void ProcessTcpRequest(HttpServerContext context)
		{
			var proxyRequestStatistics = (ProxyRequestStatistics)context["stats"];

			var endpoint = DnsUtils.GetHostEndpoint(context.Request.Host);

			var tunnel = ProxifyTcpRequest(context, endpoint);
			if (tunnel == null)
			{
				return;	// Connection was already ended
			}
			proxyRequestStatistics.BytesReceived += tunnel.BytesReceived;
			proxyRequestStatistics.BytesSent += tunnel.BytesSend;
		}

		/// <summary>
		/// Returns true when this method has already answered the request, so the caller stops. If
		/// filtering is disabled or no rule fires, the result is false. A whitelist rule that
		/// passes ShouldProxifyRequest, where no referrer whitelist rule fired, is tunnelled
		/// untouched. Any other whitelist rule gives false. A blocking rule answers with the popup
		/// close page when BlockPopups is set, otherwise with an empty response.
		/// </summary>
		private bool CheckRequestFilter(HttpServerContext context, FilteringContext filteringContext)
		{
			if (!m_WebFilteringModule.IsRequestFilterEnabled)
			{
				// Request filtering disabled
				return false;
			}

			var requestUrl = context.Request.RequestUrl;
			var referer = context.Request.Referer;

			var rule = m_WebFilteringModule.RequestFilter.FilterHttpRequest(requestUrl, referer, filteringContext);
			if (rule == null)
			{
				return false;
			}

			if (rule.WhiteListRule && filteringContext.FiredReferrerWhiteListFilterRule == null && ShouldProxifyRequest(rule))
			{
				// Whitelist rule matching this request and it doesn't match its referrer by another rule
				SetClearCacheRequestHeaders(context);
				// The tunnel carries the response, so WriteResponse and its HTML and script
				// filters never see it.
				ProcessTcpRequest(context);
				return true;
			}

			// This is a white list - just let it go
			if (rule.WhiteListRule)
			{
				return false;
			}

			if (rule.BlockPopups)
			{
				ReturnClosePage(context);
			}
			else
			{
				ReturnEmptyResponse(context);
			}
			return true;
		}

		/// <summary>
		/// Looks up the URL together with the browser parsed from the user agent. A hit records the
		/// matched list and answers with the Safebrowsing error page, returning true so the request
		/// is not forwarded.
		/// </summary>
		private bool CheckSafebrowsingFilter(HttpServerContext context, FilteringContext filteringContext)
		{
			if (!m_WebFilteringModule.IsSafebrowsingFilterEnabled)
			{
				// Safebrowsing disabled
				return false;
			}

			var url = context.Request.RequestUri;

			SafebrowsingList safebrowsingList = m_WebFilteringModule.SafebrowsingFilter.LookupUrl(url, context.Request.UserAgent.Browser);
			if (safebrowsingList == null)
			{
			    return false;
			}

		    filteringContext.FiredSafebrowsingFilter = safebrowsingList;
		    ReturnResponse(context, m_WebFilteringModule.SafebrowsingFilter.GetErrorPageHtml(url, safebrowsingList));
		    return true;
		}

		/// <summary>
		/// Order matters: cache-clearing headers come first, then URL rules, then Safebrowsing. A
		/// request already blocked or tunnelled by a rule is never looked up, and only a request
		/// passing both checks reaches the base proxy.
		/// </summary>
		protected override void ProcessHttpRequest(HttpServerContext context)
		{
			var filteringContext = (FilteringContext)context[FILTERING_CONTEXT_KEY];

			if (ProxyCacheManager.ShouldClearCache(context.Request.RequestUrl))
			{
				SetClearCacheRequestHeaders(context);
			}

			if (CheckRequestFilter(context, filteringContext))
			{
				return;
			}

			if (CheckSafebrowsingFilter(context, filteringContext))
			{
				return;
			}

			base.ProcessHttpRequest(context);
		}

		#endregion

		#region Main Handle Response

		/// <summary>
		/// HTML filtering takes precedence over script filtering; a response matching neither is
		/// streamed through by the base class, and only the HTML path drops the CSP headers.
		/// </summary>
		protected override void WriteResponse(HttpServerContext context, Stream responseStream, ProxyRequestStatistics proxyRequestStatistics)
		{
			var filteringContext = (FilteringContext)context[FILTERING_CONTEXT_KEY];

			if (ShouldFilterHtml(context, filteringContext))
			{
				// The full contents of the page must be downloaded and filtered
				context.Response.Headers.RemoveHeaders(WorkaroundUtils.CSP_HEADERS);
				FilterHtmlResponse(context, responseStream, proxyRequestStatistics, filteringContext);
			}
			else if (ShouldFilterJs(context, filteringContext))
			{
				// Check javascript with $script filter
				FilterJsResponse(context, responseStream, proxyRequestStatistics);
			}
			else
			{
				base.WriteResponse(context, responseStream, proxyRequestStatistics);
			}
		}

		/// <summary>
		/// ContentLength -1 marks the length as unknown. Both callers run this before
		/// PrepareResponse so the headers describe the decoded body.
		/// </summary>
		private void PrepareDecodedResponse(HttpResponse response)
		{
			// Resetting content length, encoding and transfer encoding, because data will be decompressed and ChunkedStream will be used
			response.ContentLength = -1;
			response.ContentEncoding = null;
			response.TransferEncoding = null;
		}

		/// <summary>
		/// Stacks a CountingStream bounded by the original length, a decoding stream for the
		/// original Content-Encoding and a PeekingStream. CanFilterPage can then inspect the start
		/// of the decoded page while the same bytes are still passed on.
		/// </summary>
		private void FilterHtmlResponse(HttpServerContext context, Stream responseStream, ProxyRequestStatistics proxyRequestStatistics, FilteringContext filteringContext)
		{
			Logger.Verbose("Filtering html response for {0}", context.Request.RequestUrl);

			// Saved before PrepareDecodedResponse clears them; the pass-through branch needs the
			// original encoding.
			var originalContentLength = context.Response.ContentLength;
			var originalContentEncoding = context.Response.ContentEncoding;

			using (var countingStream = new CountingStream(responseStream, originalContentLength))
			using (var peekingStream = new PeekingStream(HttpUtils.GetDecodingStream(countingStream, context.Response.ContentEncoding)))
			{
				try
				{
					var charset = HttpUtils.GetCharsetFromContentType(context.Response.ContentType) ?? HttpUtils.DefaultHttpEncoding;
					// Still the upstream Content-Length here, because PrepareDecodedResponse has
					// not run yet.
					if (RequestFilter.CanFilterPage(context.Response.ContentLength, peekingStream, charset))
					{
						filteringContext.IsPageFiltered = true;
						PrepareDecodedResponse(context.Response);

						// If browser supports gzip or deflate, compress output stream
						var filteredStream = PrepareResponse(context.Response);

						var filteringParser = new FilteringHtmlParser(m_WebFilteringModule.RequestFilter, filteringContext, peekingStream, filteredStream, charset);
						ParsingContext parsingContext = filteringParser.StartFiltering();

						// The entry is keyed by the request URL, not the host name. It records the
						// charset, the header language, the html and meta language attributes
						// found by the parser, and the host.
						HttpHostHistory.AddHostInfo(context.Request.RequestUrl, new HostInfo(charset, context.Response.ContentLanguage, parsingContext.HtmlLanguageAttribute, parsingContext.MetaLanguageAttribute, context.Request.Host));

						context.Response.Flush();
					}
					else
					{
						// The pass-through body comes from the decoding stream, so encoding
						// headers are cleared only when the upstream actually encoded it; an
						// unencoded response keeps its length.
						if (originalContentEncoding != null)
						{
							PrepareDecodedResponse(context.Response);
						}
						base.WriteResponse(context, peekingStream, proxyRequestStatistics);
					}
				}
				finally
				{
					// Counted in finally so the raw, still-encoded bytes read from upstream are
					// recorded even when filtering throws.
					proxyRequestStatistics.BytesReceived += countingStream.BytesRead;
				}
			}
		}

		/// <summary>
		/// A 404 text/html page is filtered, while a 304, a redirect or an ajax request is passed
		/// on. Even a matching page is filtered only when the request filter set FilterContent,
		/// InjectCss or InjectJs.
		/// </summary>
		private bool ShouldFilterHtml(HttpServerContext context, FilteringContext filteringContext)
		{
			HttpResponse response = context.Response;
			HttpRequest request = context.Request;
			if (m_WebFilteringModule.IsRequestFilterEnabled &&
				response != null &&
				request != null &&
				response.ContentType != null &&
				response.ContentType.StartsWith("text/html"))
			{
				//If content type is html then filter it if this is not ajax request
				if (!request.IsAjax)
				{
					if (response.StatusCode == 200 || response.StatusCode >= 400)
					{
						return filteringContext.FilterContent || filteringContext.InjectCss || filteringContext.InjectJs;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Reads the whole body into memory, bounded by Content-Length, and optionally decodes it;
		/// BytesReceived gets the raw count read before decoding.
		/// </summary>
		protected virtual byte[] DownloadResponseContent(HttpServerContext context, Stream responseStream, ProxyRequestStatistics proxyRequestStatistics, bool decode)
		{
			using (var countingStream = new CountingStream(responseStream))
			{
				var contentLength = context.Response.ContentLength;

				var bytes = countingStream.ReadToEndQuietly(contentLength);
				if (decode)
				{
					bytes = HttpUtils.Decode(bytes, context.Response.ContentEncoding);
				}
				proxyRequestStatistics.BytesReceived += countingStream.BytesRead;

				return bytes;
			}
		}

		/// <summary>
		/// The full script must be in memory to test content rules. A blocked script becomes an
		/// empty response; otherwise the decoded bytes go out through PrepareResponse with
		/// rewritten headers.
		/// </summary>
		private void FilterJsResponse(HttpServerContext context, Stream responseStream, ProxyRequestStatistics proxyRequestStatistics)
		{
			var bytes = DownloadResponseContent(context, responseStream, proxyRequestStatistics, true);

			if (IsFilteredJs(bytes, context))
			{
				ReturnEmptyResponse(context);
				return;
			}

			context.Response.TransferEncoding = null;
			PrepareDecodedResponse(context.Response);

			// If browser supports gzip or deflate, compress ouput stream
			var filteredStream = PrepareResponse(context.Response);

			filteredStream.Write(bytes);
			context.Response.Flush();
		}

		/// <summary>
		/// Checks filtering rules of type "$script"
		/// </summary>
		/// <param name="scriptBytes">Script bytes fetched</param>
		/// <param name="context">Request context</param>
		/// <returns>True if script should be blocked</returns>
		private bool IsFilteredJs(byte[] scriptBytes, HttpServerContext context)
		{
			// Any exception from rule checking is swallowed and the script is allowed. A matching
			// rule is recorded in the filtering context before true is returned.
			try
			{
				ContentFilterRule rule = m_WebFilteringModule.RequestFilter.CheckJavascriptFilteringRules(scriptBytes, context.Request.RequestUrl, context.Request.Referer);
				if (rule != null)
				{
					var filteringContext = (FilteringContext) context[FILTERING_CONTEXT_KEY];
					filteringContext.FiredJsFilteredByContentRule = rule;

					return true;
				}
				return false;
			}
			catch {}
			return false;
		}

		/// <summary>
		/// Only 200 responses qualify. A content type containing "javascript" is always checked,
		/// even under a whitelist rule. Otherwise a fired whitelist rule with JScript or Content
		/// exempts it. The last test is a case-sensitive ".js" suffix on LocalPath, so
		/// "/app.js?v=2" qualifies and "/APP.JS" does not.
		/// </summary>
		private bool ShouldFilterJs(HttpServerContext context, FilteringContext filteringContext)
		{
			if (!m_WebFilteringModule.IsRequestFilterEnabled)
			{
				// Request filtering disabled
				return false;
			}

			HttpResponse response = context.Response;
			HttpRequest request = context.Request;
			if (response.StatusCode != 200)
			{
				return false;
			}
			string contentType = response.ContentType;
			if (contentType != null && contentType.Contains("javascript"))
			{
				return true;
			}
			UrlFilterRule whiteListFilterRule = filteringContext.FiredWhiteListFilterRule;
			if (whiteListFilterRule != null)
			{
				if (whiteListFilterRule.JScript || whiteListFilterRule.Content)
				{
					return false;
				}
			}
			return request.RequestUri.LocalPath.EndsWith(".js");
		}
		#endregion

		/// <summary>
		/// A null rule gives false; WhiteListRule, Document, UrlBlock, Content and JsInject must
		/// all be set for the request to be tunnelled.
		/// </summary>
		private static bool ShouldProxifyRequest(UrlFilterRule rule)
		{
			if (rule == null)
			{
				return false;
			}
			return rule.WhiteListRule && rule.Document && rule.UrlBlock && rule.Content && rule.JsInject;
		}

		/// <summary>
		/// Virtual so a subclass can answer blocked popups with a different page.
		/// </summary>
		protected virtual void ReturnClosePage(HttpServerContext context)
		{
			ReturnResponse(context, Resources.popup_close_page);
		}
	}
}
