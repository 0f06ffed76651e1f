using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Sollenix.Filter.Http;
using Sollenix.Http.Protocol;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;
using Sollenix.Filter;
using Sollenix.Commons.Culture;

namespace Sollenix.Proxy.Http
{
	/// <summary>
	/// Http proxy server implementation
	/// </summary>
	public class HttpProxyServer : BaseTcpServer
	{
		/// <summary>
		/// Creates not started http proxy server
		/// </summary>
		/// <param name="webFilteringModule">Web filtering module</param>
		/// <param name="address">Listen address</param>
		/// <param name="port">Listen port</param>
		public HttpProxyServer(IPAddress address, int port, WebFilteringModule webFilteringModule)
			: base(address, port)
		{
			Logger.Info("Creating http proxy server listening on {0}: {1}", address, port);

			m_ErrorPageFormat = webFilteringModule.ErrorPage;

			m_HttpRequestFilter = new HttpRequestFilter(webFilteringModule);
			m_HttpResponseFilter = new HttpResponseFilter(webFilteringModule);

			Logger.Info("Proxy server has been created successfully");
		}

		/// <summary>
		/// Request has been processed by filter
		/// </summary>
		public event EventHandler<FilteredRequestEventArgs> RequestFiltered;

		/// <summary>
		/// Sets socket options on incoming client's socket
		/// </summary>
		/// <param name="context">Connection context</param>
		private void SetSocketOptions(TcpConnectionContext context)
		{
			// NOTE: .NET Framework doesn't recalculate this timeout after each byte read/written, 
			// so in fact timeout in this case will be much slower.
			// This timeouts affects only IoUtils.ReadLine method, but not stream reading and writing.
			context.LocalClient.ReceiveTimeout = ServerConstants.KEEP_ALIVE_TIMEOUT;
			context.LocalClient.NoDelay = true;
		}

		/// <summary>
		/// Processes incoming connection according to proxy server logic. 
		/// </summary>
		/// <param name="context">Connection context</param>
		protected override void ProcessConnection(TcpConnectionContext context)
		{
			SetSocketOptions(context);

			// One HttpProxyConnectionContext lasts the whole keep-alive session, so remote
			// connections are reused across requests from the same browser connection.
			using (var httpContext = new HttpProxyConnectionContext(context))
			{
				// Keep-alive cycle
				while (httpContext.IsConnected)
				{
					HttpRequest request = GetHttpRequest(context);

					// GetHttpRequest swallows every parse error, so malformed input also ends the
					// session quietly.
					if (request == null)
					{
						// client closed connection
						return;
					}

					try
					{
						if (request.Method == "CONNECT")
						{
							// Https request is not processed by filter (stream is encrypted). Tunneling.
							// Proxy connection cannot be Keep-alive.
							ProcessHttpsRequest(request, httpContext);
							return;
						}

						if (!ProcessHttpRequest(request, httpContext))
						{
							// Proxy connection cannot be Keep-alive
							return;
						}
					}
					catch (Exception e)
					{
						// A failure caused by the browser leaving gets no error page, since there
						// is nobody to send it to.
						if (!httpContext.IsConnected)
						{
							Logger.Verbose("TCP id={0} Stop processing request {1} because of local client disconnect", httpContext.Id, request.RequestUrl);
							return;
						}

						Logger.Error("TCP id={0} Error processing request {1}: {2}", httpContext.Id, request.RequestUrl, e);
						WriteErrorResponse(request, httpContext, e);

						return;
					}
				}
			}
		}

		/// <summary>
		/// Writes error response to client
		/// </summary>
		/// <param name="request">Http request</param>
		/// <param name="context">Connection context</param>
		/// <param name="exception">Exception</param>
		private void WriteErrorResponse(HttpRequest request, HttpProxyConnectionContext context, Exception exception)
		{
			try
			{
				var json = new JsonBuilder();
				json.Append("locale", Localization.ApplicationLanguage.TwoLetterISOLanguageName);
				json.Append("host", request.Host ?? string.Empty);
				json.Append("pageUrl", request.RequestUrl ?? string.Empty);

				// In JSON exception will be passed with one line as plain text 
				// with new lines \r\n-s escapes to \\r\\n                
				json.Append("errorDetails",
					(exception != null
						? StringUtils.FormatException(exception).Replace("\\", "\\\\").Replace(Environment.NewLine, "\\" + Environment.NewLine)
						: string.Empty));

				// The error page template must contain the literal {JSON_PLACEHOLDER} token,
				// otherwise the details are dropped.
				string errorPage = m_ErrorPageFormat.Replace("{JSON_PLACEHOLDER}", json.Build());
				var errorResponse = HttpBlockedResponse.CreateResponse(502, "Bad Gateway", errorPage);
				errorResponse.WriteResponseTo(context.LocalStream);
			}
			catch (Exception e)
			{
				Logger.Warn("TCP id={0} Error returning error response for {1}: {2}", context.Id, request.RequestUrl, e);
			}
		}

		/// <summary>
		/// Http request processing
		/// </summary>
		/// <param name="request">Http request</param>
		/// <param name="context">Proxy connection context</param>
		private bool ProcessHttpRequest(HttpRequest request, HttpProxyConnectionContext context)
		{
			Logger.Verbose("TCP id={0} Processing http request to {1}", context.Id, request.RequestUrl);

			// Filtering context
			var filteringContext = new FilteringContext(request.RequestUrl, request.Referer);

			// Initializing request statistics
			var proxyRequestStatistics = new ProxyRequestStatistics();

			try
			{
				Logger.Verbose("TCP id={0} Checking request with HttpRequestFilter", context.Id);

				HttpBlockedResponse response = m_HttpRequestFilter.FilterRequest(request, filteringContext);

				if (response != null)
				{
					// Request is blocked
					Logger.Verbose("TCP id={0} Request has been blocked", context.Id);

					// An unread request body would stay on the connection and be parsed as the
					// next request of the keep-alive session.
					if (request.HasEntityBody)
					{
						Logger.Verbose("TCP id={0} Request has entity body. We should read it before writing blocked response", context.Id);
						IoUtils.ReadToEndQuietly(request.DecodingStream, -1);
					}

					response.WriteResponseTo(context.LocalStream);
					// The connection stays open only if both the blocked response and the request
					// allow keep-alive.
					return response.IsKeepAlive && request.IsKeepAlive;
				}

				TransformRequest(request);
				// A request with a body always gets a fresh remote connection. A retry after the
				// body is sent could deliver it twice.
				bool reconnect = request.HasEntityBody;

				// Writing request to the server
				HttpResponse httpResponse = WriteHttpRequest(request, context, proxyRequestStatistics, reconnect);

				if (httpResponse == null)
				{
					// A null response means the remote closed before answering, so the browser
					// connection is closed without an error page.
					return false;
				}

				if (m_HttpResponseFilter.FilterResponse(request, httpResponse, context.LocalStream, filteringContext))
				{
					Logger.Verbose("TCP id={0} Response has been filtered", context.Id);
				}
				else
				{
					Logger.Verbose("TCP id={0} Response has been bypassed, writing it to client", context.Id);

					// Writing the response back to the client.
					// Now we have some freedom in how we process the response further.
					// Either filter it and modify, or transmit back to the client as is.
					WriteHttpResponse(request, httpResponse, context);
				}

				#region Filtered request event

				InvokeRequestFiltered(this, CreateFilteredRequestEventArgs(filteringContext, proxyRequestStatistics, httpResponse, null));
				#endregion

				if (!httpResponse.IsKeepAlive || !request.IsKeepAlive)
				{
					// Response contains Connection: Close header or request contains Proxy-Connection: Close header
					// Closing connection
					Logger.Verbose("TCP id={0} Response (or request) is not keep-alive, closing connection", context.Id);

					return false;
				}

				// The local client may have gone away while the response was being written.
				if (!context.IsConnected)
				{
					// Remote endpoint sent connection:close for some reasong, we should also close connection
					Logger.Verbose("TCP id={0} Connection to one of endpoints is closed, exiting.", context.Id);

					return false;
				}

				return true;
			}
			catch (Exception ex)
			{
				// Raising RequestFailedEvent (in case of error occured)
				InvokeRequestFiltered(this, CreateFilteredRequestEventArgs(filteringContext, proxyRequestStatistics, null, ex));
				// The event is raised before rethrowing, so failed requests are reported too.
				// ProcessConnection then writes the 502 page.
				throw;
			}
		}

		/// <summary>
		/// Processes https tunnel request (encrypted stream cannot be pocessed by filters)
		/// </summary>
		/// <param name="request">Http request</param>
		/// <param name="context">Connection context</param>
		private void ProcessHttpsRequest(HttpRequest request, HttpProxyConnectionContext context)
		{
			Logger.Verbose("TCP id={0} Processing https CONNECT request to {1}", context.Id, request.RequestUrl);

			// For CONNECT the endpoint is the target host itself unless an upstream proxy applies,
			// in which case the CONNECT line is forwarded to that proxy.
			var endPoint = context.GetRemoteEndPoint(request);

			if (!GlobalProxy.Instance.IsBypassed(request.RequestUri))
			{
				SetProxyAuthorizationHeader(request);
				request.WriteTo(endPoint.RemoteStream);
				var httpResponse = new HttpResponse(endPoint.RemoteStream);

				// If upstream proxy returns something except 200 OK, something wrong has happen
				if (httpResponse.StatusCode != 200)
				{
					throw new InvalidOperationException(string.Format("TCP id={0} Cannot connect to upstream proxy for {1}", context.Id, request.RequestUrl));
				}
			}

			// This line is sent only after the upstream proxy, if any, has answered 200, so the
			// browser starts TLS over a working path.
			var connectedOkResponse = HttpUtils.DefaultHttpEncoding.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");

			// Writing connection established response.
			IoUtils.Write(context.LocalStream, connectedOkResponse);

			// Creating tunnel
			IoUtils.Tunnel(endPoint.RemoteStream, endPoint.RemoteClient, context.LocalStream, context.LocalClient, ServerConstants.KEEP_ALIVE_TIMEOUT);
		}

		/// <summary>
		/// Sends request to remote host and receives response
		/// </summary>
		/// <param name="request">Http request</param>
		/// <param name="context">Connection context</param>
		/// <param name="proxyRequestStatistics">Reqeust statistics</param>
		/// <param name="reconnect">Determines whether function should recursive execute request if existing connection fails</param>
		private HttpResponse WriteHttpRequest(HttpRequest request, HttpProxyConnectionContext context, ProxyRequestStatistics proxyRequestStatistics, bool reconnect)
		{
			// With reconnect set, any cached endpoint for this host is dropped and a new
			// connection is opened.
			var endPoint = context.GetRemoteEndPoint(request, reconnect);

			// Setting statistics instance to the proper request
			proxyRequestStatistics.EndPoint = endPoint;

			bool entityBodySent = false;

			Logger.Verbose("TCP id={0} Writing HTTP request to remote client", context.Id);

			try
			{
				// Now we can write sendRequest to the server
				request.WriteTo(endPoint.RemoteStream);

				if (request.HasEntityBody)
				{
					// We should also send entity body to the server
					// No reconnection in case if entity body has already been sent to the server
					entityBodySent = true;
					WriteEntityBody(request, endPoint.RemoteStream, context);
				}

				// Reading response from the server
				return GetHttpResponse(context, endPoint.RemoteStream);
			}
			catch (Exception ex)
			{
				// Reconnecting in some cases
				if (reconnect || entityBodySent)
				{
					// No reconnection in case if <code>reconnect</code> flag is set
					// No reconnection in case if entity body has already been sent to the server
					throw;
				}
				Logger.Verbose("TCP id={0} Existing endpoint is invalid because of {1}:{2}. Creating new endpoint.", context.Id, ex.GetType().Name, ex.Message);
				// At most one retry happens: the retry passes reconnect=true, so a second failure
				// is rethrown.
				return WriteHttpRequest(request, context, proxyRequestStatistics, true);
			}
		}

		/// <summary>
		/// Transforms request. For example limits accepted content-encoding to "gzip" and removes proxy-specific headers
		/// </summary>
		/// <param name="request">http request</param>
		private void TransformRequest(HttpRequest request)
		{
			// Limiting accepted encodings to gzip
			if (request.AcceptEncoding != null)
			{
				// Only an existing Accept-Encoding header is rewritten; a request without one
				// stays without it.
				request.AcceptEncoding = "gzip";
			}

			// TE and Expect are removed so the remote does not send trailers or wait on
			// 100-continue, which this proxy does not relay.
			request.Headers.RemoveHeader("TE");
			request.Headers.RemoveHeader("Expect");

			// Transforming request if remote host is bypassed from proxy
			if (GlobalProxy.Instance == null || GlobalProxy.Instance.IsBypassed(request.RequestUri))
			{
				// A direct connection needs the origin-form path and Host header, not the absolute
				// URI a proxy expects.
				request.RawUri = request.RelativeUri;
				request.Host = request.RequestUri.Host;
				// Proxy-Connection is the browser's hop setting toward this proxy, and it becomes
				// Connection toward the origin.
				request.Connection = request.ProxyConnection;
				request.ProxyConnection = null;
			}

			SetProxyAuthorizationHeader(request);
		}

		/// <summary>
		/// Sets proxy authorization header
		/// </summary>
		/// <param name="request">http request</param>
		private void SetProxyAuthorizationHeader(HttpRequest request)
		{
			// Adding credentials if needed
			if (GlobalProxy.Instance.Credentials == null || GlobalProxy.Instance.IsBypassed(request.RequestUri))
				return;

			var networkCredential = GlobalProxy.Instance.Credentials.GetCredential(request.RequestUri, "Basic");
			string credentialString = string.Format("{0}:{1}", networkCredential.UserName, networkCredential.Password);
			byte[] plainBytes = Encoding.UTF8.GetBytes(credentialString);
			// Example: user "a", password "b" gives "a:b", sent as "Basic YTpi".
			string headerValue = string.Format("Basic {0}", Convert.ToBase64String(plainBytes));
			request.ProxyAuthorization = headerValue;
		}

		/// <summary>
		/// Writes http response to client
		/// </summary>
		/// <param name="request">http request</param>
		/// <param name="response">http response</param>
		/// <param name="context">connection context</param>        
		private void WriteHttpResponse(HttpRequest request, HttpResponse response, HttpProxyConnectionContext context)
		{
			Logger.Verbose("TCP id={0} Writing HTTP response to local client", context.Id);

			// Writing response to the client

			// Status line
			response.WriteTo(context.LocalStream);

			// Message Body is included in a response message when this is allowed by the rules
			// Certain HTTP responses do not include a body regardless of what headers are sent
			// More details here - http://www.w3.org/Protocols/rfc2616/rfc2616-sec4.html#sec4.4
			// Eg. A response to a HTTP HEAD request doesn't have a body, so there is nothing to read
			if (StatusCode.HasEntityBody(response.StatusCode) && request.Method != "HEAD")
			{
				WriteEntityBody(response, context.LocalStream, context);
			}
		}

		/// <summary>
		/// Writes entity body to remote server
		/// </summary>
		/// <param name="httpEntity">Entity body</param>
		/// <param name="stream">output stream for writing entity body</param>
		/// <param name="context">Connection context</param>
		private void WriteEntityBody(HttpBase httpEntity, Stream stream, HttpProxyConnectionContext context)
		{
			// Have to copy entity body depending on encoding type
			long length = httpEntity.ContentLength;

			if (httpEntity.IsChunked)
			{
				Logger.Verbose("TCP id={0} {1} writing body Transfer-Encoding: chunked", context.Id, httpEntity.StatusLine);
				using (var chunkedStream = new ChunkedStream(stream))
				{
					// Copy all entity body
					IoUtils.Copy(httpEntity.DecodingStream, chunkedStream, -1);
				}
			}
			else if (length >= 0)
			{
				Logger.Verbose("TCP id={0} {1} writing body Content-Length: {2}", context.Id, httpEntity.StatusLine, length);

				IoUtils.Copy(httpEntity.ConnectionStream, stream, length);
			}
			else
			{
				// ASSUMPTION: no content-length and not-chunked - body is till the end of stream
				Logger.Verbose("TCP id={0} {1} writing body until disconnect", context.Id, httpEntity.StatusLine);
				// Without a length or chunking, the body ends only when the remote closes, so that
				// connection cannot be reused.
				IoUtils.Copy(httpEntity.ConnectionStream, stream, -1);
			}
		}

		/// <summary>
		/// Gets http request from stream
		/// </summary>
		/// <param name="context">Connection context</param>
		private HttpRequest GetHttpRequest(TcpConnectionContext context)
		{
			Logger.Verbose("TCP id={0} Reading HTTP request", context.Id);

			try
			{
				// Reading http request
				var request = new HttpRequest(context.LocalStream);
				Logger.Verbose("TCP id={0} {1} {2} {3}\r\n{4}", context.Id, request.Method, request.RequestUrl, request.Version, request.Headers);

				return request;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Gets response from remote stream
		/// </summary>
		/// <param name="context">Connection context</param>
		/// <param name="remoteStream">Remote stream</param>
		private HttpResponse GetHttpResponse(HttpProxyConnectionContext context, Stream remoteStream)
		{
			Logger.Verbose("TCP id={0} Reading HTTP response", context.Id);

			try
			{
				// Reading http response from remote server
				var response = new HttpResponse(remoteStream);
				Logger.Verbose("TCP id={0} {1}\r\n{2}", context.Id, response.StatusLine, response.Headers);
				WorkaroundUtils.RemoveUnsupportedHeaders(response);

				return response;
			}
			catch (ProtocolViolationException)
			{
				// Response cannot be null, but we should return null, because this behavior is more stable
				if (!context.IsConnected)
				{
					// Remote stream was closed
					Logger.Verbose("TCP id={0} Remote stream was closed, returning null", context.Id);
					return null;
				}
				throw; // Stream is not closed, but protocol is violated - Bad Gateway
			}
		}
		/// <summary>
		/// Creates <see cref="FilteredRequestEventArgs"/> event args
		/// </summary>
		/// <param name="filteringContext">Filtering context</param>
		/// <param name="proxyRequestStatistics">Request statistics</param>
		/// <param name="response">http response</param>
		/// <param name="exception">exception</param>
		private FilteredRequestEventArgs CreateFilteredRequestEventArgs(FilteringContext filteringContext, ProxyRequestStatistics proxyRequestStatistics, HttpResponse response, Exception exception)
		{
			return exception != null
				? new FilteredRequestEventArgs(filteringContext, proxyRequestStatistics.BytesReceived, proxyRequestStatistics.BytesSent, exception)
				: new FilteredRequestEventArgs(filteringContext, proxyRequestStatistics.BytesReceived, proxyRequestStatistics.BytesSent, response == null ? null : response.ContentDisposition);
		}

		/// <summary>
		/// Invokes <see cref="RequestFiltered"/> event
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="eventArgs"><see cref="RequestFiltered"/> event args</param>
		private void InvokeRequestFiltered(object sender, FilteredRequestEventArgs eventArgs)
		{
			if (eventArgs == null)
			{
				throw new ArgumentNullException("eventArgs");
			}
			if (sender == null)
			{
				throw new ArgumentNullException("sender");
			}

			EventHandler<FilteredRequestEventArgs> handler = RequestFiltered;
			if (handler != null)
			{
				handler(sender, eventArgs);
			}
		}

		/// <summary>
		/// Http request filter
		/// </summary>
		private readonly HttpRequestFilter m_HttpRequestFilter;

		/// <summary>
		/// Http response filter
		/// </summary>
		private readonly HttpResponseFilter m_HttpResponseFilter;

		/// <summary>
		/// Error page format
		/// </summary>
		private readonly string m_ErrorPageFormat;
	}
}
