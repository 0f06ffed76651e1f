using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;
using Sollenix.Http.Client;
using Sollenix.Http.Common;
using Sollenix.Http.Protocol;

namespace Sollenix.Http.Server.Proxy
{
    /// <summary>
    /// Http proxy that can process https connections
    /// </summary>
    public class HttpProxyServer : HttpServer
    {
        /// <summary>
        /// Key under which each request's ProxyRequestStatistics lives in the server context, so
        /// every processing path adds to one shared counter.
        /// </summary>
        protected const string STATISTICS_KEY = "stats";

        #region Error page placeholders

        /// <summary>
        /// Placeholders are replaced by plain string substitution, so a template that leaves one
        /// out just drops that value and raises no error.
        /// </summary>
        private const string VAR_PAGE_URL = "(var.PageUrl)";
        private const string VAR_HOST = "(var.Host)";
        private const string VAR_ERROR_MESSAGE = "(var.ErrorMessage)";
        private const string VAR_ERROR_DETAILS = "(var.ErrorDetails)";

        #endregion

        /// <summary>
        /// Initializes proxy server instance
        /// </summary>
        protected HttpProxyServer(int port)
            : base(port)
        {
            #region Implementation details

            // Trying to expiditiously close connections that may cause problems.
            // Assuming that after receiving HTTP 304 / HTTP 204 response, 
            // client may still keep the connection to server alive and continue using it
            // according to RFC2068: http://www.ietf.org/rfc/rfc2068.txt
            // Persistant connections are now closed after http 304 / http 204 response has returned

            #endregion

            Logger.Info("HttpProxyServer initialized on all ipaddress by ports {0}", port);

            // Initializes error page
            ErrorPageFormat = @"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.1//EN"" ""http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd""><html><head><meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8;"" /><title>Error page</title></head><body><h1>Error loading page</h1><ul><li>Page url: " + VAR_PAGE_URL +
            "</li><li>Error Message: " + VAR_ERROR_MESSAGE + "</li><li>Error Details: " + VAR_ERROR_DETAILS + "</li></html>";

            // Defaults to the system proxy; setting Proxy to null makes the CONNECT path fall back
            // to DefaultHttpsProxyServer instead.
            Proxy = HttpUtils.DefaultWebProxy;
        }

        /// <summary>
        /// Error page html template. Placeholders:
        /// </summary>
        protected string ErrorPageFormat { get; set; }

        /// <summary> Web proxy that will be used to forward requests to the internet </summary>
        public IWebProxy Proxy { private get; set; }

        /// <summary> Gzip enabled </summary>
        private bool IsGzipEnabled { get; set; }

        /// <summary>
        /// Persistant connections enabled
        /// </summary>
        public bool IsPersistantConnectionsEnabled { get; set; }

        /// <summary>
        /// Setups the default set of headers
        /// </summary>
        protected void SetDefaultServerHeaders(HttpResponse response)
        {
            // These headers stop browsers and intermediate caches from storing error and empty
            // pages produced by the proxy.
            response.CacheControl = "no-cache";
            response.Pragma = "no-cache";
            // A fixed date in the past marks the response as already expired.
            response.Expires = "Mon, 8 Aug 2001 10:00:00 GMT";
            response.ContentType = "text/html; charset=utf-8";
        }

        /// <summary>
        /// Returns error response
        /// </summary>
        /// <param name="exception">Exception</param>
        /// <param name="context">Context</param>
        protected virtual void ReturnErrorResponse(Exception exception, HttpServerContext context)
        {
            try
            {
                // Every inserted value is HTML-encoded, because the URL, host and exception text
                // come from outside and are placed straight into markup.
                var pageUrl = WebUtility.HtmlEncode(context.Request.RequestUrl ?? string.Empty);
                var host = WebUtility.HtmlEncode(context.Request.Host ?? string.Empty);
                var errorMessage = WebUtility.HtmlEncode(exception.Message ?? string.Empty);
                var errorDetails = WebUtility.HtmlEncode(StringUtils.FormatException(exception) ?? string.Empty);
                // VAR_HOST is replaced as well, even though the default template does not contain
                // it; subclasses may set a template that does.
                var errorHtml = ErrorPageFormat.Replace(VAR_PAGE_URL, pageUrl).Replace(VAR_HOST, host).Replace(VAR_ERROR_MESSAGE, errorMessage).Replace(VAR_ERROR_DETAILS, errorDetails);

                // Returning such response will cause infinite loop because of preepeated request for the same url
                if (HttpMethod.HasEntityBody(context.Request.Method) && string.IsNullOrEmpty(context.Request.Referer))
                {
                    // Only the Connection header is set here and no page is written, so a body
                    // request without a referer gets no error page at all.
                    context.Response.Connection = "close";
                }
                else
                {
                    ReturnResponse(context, errorHtml);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Error returning error response for {0}: {1}", context.Request.RequestUrl, ex);
            }
        }

        /// <summary>
        /// Returns valid http response without body
        /// </summary>
        /// <param name="context">Server context</param>
        protected virtual void ReturnEmptyResponse(HttpServerContext context)
        {
            // Answers 204 with zero length, so the browser keeps its current page.
            ReturnEmptyResponse(context, (int) HttpStatusCode.NoContent, "No Content");
        }

        /// <summary>
        /// Sends 400 Bad Request response
        /// </summary>
        /// <param name="context">Server context</param>
        protected virtual void ReturnBadResponse(HttpServerContext context)
        {
            ReturnEmptyResponse(context, (int) HttpStatusCode.BadRequest, "Bad request");
        }

        /// <summary>
        /// Returns valid http response without body
        /// </summary>
        /// <param name="context">Server context</param>
        /// <param name="statusCode">Status code</param>
        /// <param name="statusDescription">Status description</param>
        protected virtual void ReturnEmptyResponse(HttpServerContext context, int statusCode, string statusDescription)
        {
            try
            {
                // Writing to a client that has already disconnected would only throw, so the
                // response is skipped.
                if (!context.IsValid)
                {
                    // On iPhone with Opera Mini Beta browser there's often a situation
                    // when client is disconnected while sending request.
                    // There's no sense in sending response to him then.
                    return;
                }

                context.Response.StatusCode = statusCode;
                context.Response.StatusDescription = statusDescription;
                // A zero length is set before PrepareCloseConnectionResponse runs, so
                // PrepareOutputStream sees ContentLength >= 0 and never wraps the stream in gzip.
                context.Response.ContentLength = 0;

                PrepareCloseConnectionResponse(context.Response);
                SetDefaultServerHeaders(context.Response);
                // Nothing else writes a body, so this flush sends the headers only.
                context.Response.Flush();
            }
            catch (Exception ex)
            {
                Logger.Warn("Error returning empty response for {0}: {1}", context.Request.RequestUrl, ex);
            }
        }

        /// <summary>
        /// Returns http response
        /// </summary>
        /// <param name="context">Server context</param>
        /// <param name="html">Html</param>
        protected virtual void ReturnResponse(HttpServerContext context, string html)
        {
            try
            {
                context.Response.StatusCode = (int) HttpStatusCode.OK;
                context.Response.StatusDescription = "OK";

                SetDefaultServerHeaders(context.Response);
                // This runs after SetDefaultServerHeaders and no ContentLength is set, so with
                // gzip on the HTML goes through PrepareOutputStream's compression choice; the
                // returned stream is not used here, though, and the HTML is written to the raw
                // response stream.
                PrepareCloseConnectionResponse(context.Response);

                IoUtils.Write(context.Response.ResponseStream, html, System.Text.Encoding.UTF8);
                context.Response.Flush();
            }
            catch (Exception ex)
            {
                Logger.Warn("Error returning response for {0}: {1}", context.Request.RequestUrl, StringUtils.FormatException(ex));
            }
        }

        /// <summary>
        /// Is this request processed by the proxy server?
        /// </summary>
        /// <param name="request">Request</param>
        /// <returns>true if processed locally (does not retranslate it to the internet)</returns>
        protected virtual bool IsServletRequest(HttpRequest request)
        {
            // With the default false, every non-CONNECT request is forwarded; subclasses return
            // true to serve a request through base.HandleRequest instead.
            return false;
        }

        /// <summary>
        /// Handles client request
        /// </summary>
        /// <param name="context">Context</param>
        protected override void HandleRequest(HttpServerContext context)
        {
            // Statistics may already be attached, for example on a reused context, so an existing
            // object is kept rather than replaced.
            var stats = context[STATISTICS_KEY] as ProxyRequestStatistics;

            if (stats == null)
            {
                stats = new ProxyRequestStatistics();
                context[STATISTICS_KEY] = stats;
            }

            // An invalid context gets 400; ReturnEmptyResponse then returns early because of the
            // same IsValid check.
            if (!context.IsValid)
            {
                // On iPhone with Opera Mini Beta browser there's often a situation
                // when client is disconnected while sending request.
                // There's no sense in sending response to him then.
                ReturnBadResponse(context);
                return;
            }

            try
            {
                // This repeats the check above and only matters if IsValid can change between the
                // two reads.
                if (!context.IsValid)
                {
                    // Weird situation, should not be possible.
                    Logger.Verbose("Context is not valid - returning empty response");
                    ReturnEmptyResponse(context);
                    return;
                }

                // Is this 'CONNECT' HTTP method (processing https requests)
                if (context.Request.Method == "CONNECT")
                {
                    Logger.Verbose("Processing CONNECT method to {0}", context.Request.RawUrl);
                    ProcessHttpsRequest(context);
                    return;
                }

                // Is this servlet request
                if (IsServletRequest(context.Request))
                {
                    Logger.Verbose("Processing request to the local servlet: {0}", context.Request.RequestUrl);
                    base.HandleRequest(context);
                    return;
                }

                ProcessHttpRequest(context);
            }
            catch (Exception ex)
            {
                LoggerUtils.Warn("Unexpected error while processing request", context, ex);
                // Any failure on the forwarding path ends up as an HTML error page, or only a
                // close header for body requests without a referer.
                ReturnErrorResponse(ex, context);
            }
        }

        /// <summary>
        /// Forwards tcp request to the specified endpoint
        /// </summary>
        /// <param name="context">HttpServerContext</param>
        /// <param name="endPoint">IPEndPoint</param>
        protected virtual TunnelStatistics ProxifyTcpRequest(HttpServerContext context, IPEndPoint endPoint)
        {
            // An existing RemoteClient on the context is reused; otherwise a new connection is
            // opened to endPoint.
            TcpClient remoteClient;
            if (context.RemoteClient != null)
            {
                remoteClient = context.RemoteClient;
            }
            else
            {
                remoteClient = new TcpClient();
                remoteClient.Connect(endPoint);
            }

            var tcpClient = context.InnerClient;

            var networkStream = context.InnerClient.GetStream();
            var remoteStream = remoteClient.GetStream();

            TunnelStatistics tcpTunnelStatistics = null;

            try
            {
                // Writing already readed bytes
                if (context.BytesRead != null && context.BytesRead.Length > 0)
                {
                    // Request has been already partially read
                    Logger.Verbose("Write already read bytes in remote stream");
                    remoteStream.Write(context.BytesRead, 0, context.BytesRead.Length);
                    remoteStream.Flush();
                }

                Logger.Verbose("Tunnel tcp request to endpoint");
                using (var networkTunnel = new NetworkTunnel(remoteStream, remoteClient, networkStream, tcpClient))
                {
                    tcpTunnelStatistics = networkTunnel.Tunnel();
                }

                // The pre-read bytes went out before the tunnel started, so they are added to its
                // send count here.
                if (context.BytesRead != null)
                {
                    // If the tunnel throws, tcpTunnelStatistics stays null, the catch swallows the
                    // error, and callers get null.
                    tcpTunnelStatistics.BytesSend += context.BytesRead.Length;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged at verbose level, and neither socket is closed outside
                // the tunnel's Dispose.
                Logger.Verbose("Cannot proxify tcp request to {0}: {1}", remoteClient.Client.RemoteEndPoint, StringUtils.FormatException(ex));
            }

            return tcpTunnelStatistics;
        }

        /// <summary>
        /// Proxy https request
        /// </summary>
        /// <param name="context">Context</param>
        protected virtual void ProcessHttpsRequest(HttpServerContext context)
        {
            try
            {
                string remoteHost;
                int remotePort;

                if (Proxy == null)
                {
                    // With no IWebProxy configured, the tunnel is always chained to the system
                    // HTTPS proxy and never opened directly to the target.
                    var httpsProxy = HttpUtils.DefaultHttpsProxyServer;
                    if (string.IsNullOrEmpty(httpsProxy))
                    {
                        Logger.Warn("Cannot find default https proxy, aborting processing request {0}", context.Request.RequestUrl);
                        return;
                    }
                    // The "host:port" format is expected; a value without ':' throws
                    // IndexOutOfRange, which the outer catch logs.
                    remoteHost = httpsProxy.Split(':')[0];
                    remotePort = NumberUtils.ToInt(httpsProxy.Split(':')[1]);
                }
                else
                {
                    // GetProxy returns the target URI itself when the host is bypassed, so the
                    // tunnel then connects directly.
                    var proxyUri = Proxy.GetProxy(context.Request.RequestUri);
                    remoteHost = proxyUri.Host;
                    remotePort = proxyUri.Port;
                }

                var remoteClient = new TcpClient();
                remoteClient.Connect(remoteHost, remotePort);

                var remoteStream = remoteClient.GetStream();
                var localStream = context.InnerClient.GetStream();

                // Writing the request to the remote proxy
                IoUtils.Write(remoteStream, context.Request.ToString(), HttpUtils.DefaultHttpEncoding);

                // The raw CONNECT request was already sent upstream, so the proxy's "200
                // Connection established" reply reaches the client through the tunnel.
                var networkTunnel = new NetworkTunnel(remoteStream, remoteClient, localStream, context.InnerClient);
                try
                {
                    networkTunnel.Tunnel();
                }
                finally
                {
                    if (networkTunnel != null)
                    {
                        networkTunnel.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error processing https tunnel: {0}", StringUtils.FormatException(ex));
            }
        }

        /// <summary>
        /// Guards m_ViolationHosts, which is shared across request threads.
        /// </summary>
        private readonly object m_SyncRoot = new object();
        /// <summary>
        /// Hosts that once broke the protocol for HttpWebRequest; they are sent through
        /// HttpClientRequest from then on, for the life of this server.
        /// </summary>
        private readonly List<string> m_ViolationHosts = new List<string>();

        /// <summary>
        /// Returns TRUE if host violates http protocol
        /// </summary>
        /// <param name="host">Host string</param>
        /// <returns>TRUE if host is violating protocol</returns>
        private bool IsViolationHost(string host)
        {
            lock (m_SyncRoot)
            {
                // Contains does an exact, case-sensitive match, so hosts that differ only in case
                // or port are listed separately.
                return host != null && m_ViolationHosts.Contains(host);
            }
        }

        /// <summary>
        /// Adds new member to violations list
        /// </summary>
        /// <param name="host">Host</param>
        public void AddViolationHost(string host)
        {
            lock (m_SyncRoot)
            {
                if (host != null && !m_ViolationHosts.Contains(host))
                {
                    m_ViolationHosts.Add(host);
                }
            }
        }

        /// <summary>
        /// Removes violation host from list
        /// </summary>
        /// <param name="host">Host</param>
        public void RemoveViolationHost(string host)
        {
            lock (m_SyncRoot)
            {
                if (host != null && m_ViolationHosts.Contains(host))
                {
                    m_ViolationHosts.Remove(host);
                }
            }
        }

        /// <summary>
        /// Override this method if you want to modify request before sending it
        /// </summary>
        /// <param name="context">HttpServerContext</param>
        /// <param name="request">HttpWebRequest</param>
        protected virtual void BeforeSendRequest(HttpServerContext context, HttpWebRequest request)
        {
            // Empty method
        }

        /// <summary>
        /// Handles http request
        /// </summary>
        /// <param name="context">Context</param>
        protected virtual void ProcessHttpRequest(HttpServerContext context)
        {
            Logger.Verbose("Processing http {0} request to {1}", context.Request.Method, context.Request.RequestUrl);
            var stats = context[STATISTICS_KEY] as ProxyRequestStatistics;

            // Known violating hosts skip HttpWebRequest completely, which saves a failing request
            // before every fallback.
            if (IsViolationHost(context.Request.Host))
            {
                ProcessWithHttpClientRequest(context, stats);
                return;
            }

            ProcessWithHttpWebRequest(context, stats);
        }

        private void ProcessWithHttpClientRequest(HttpServerContext context, ProxyRequestStatistics proxyRequestStatistics)
        {
            Logger.Verbose("Processing request to {0} with HttpClientRequest", context.Request.RequestUrl);

            using (var clientRequest = HttpClientRequest.Create(context.Request.RequestUri))
            {
                clientRequest.Method = context.Request.Method;
                // The client's header collection is passed in directly, so the TE removal below
                // changes context.Request.Headers as well.
                clientRequest.Headers = context.Request.Headers;

                clientRequest.HttpVersion = context.Request.HttpVersion;
                clientRequest.Proxy = Proxy;

                // Only gzip is offered upstream, and only if the client asked for some encoding;
                // GetDecodingStream below then decodes the body.
                if (clientRequest.AcceptEncoding != null)
                {
                    clientRequest.AcceptEncoding = "gzip";
                }

                // Removing strange TE header. Violates protocol and causes errors.
                clientRequest.Headers.RemoveHeader("TE");

                // Sending request
                if (HttpMethod.HasEntityBody(context.Request.Method))
                {
                    var contentLength = context.Request.ContentLength;
                    // With a negative length the body is copied until the end of the stream;
                    // unlike CreateWebRequest, chunked bodies are not decoded here.
                    if (contentLength >= 0)
                    {
                        IoUtils.Copy(context.Request.RequestStream, clientRequest.GetRequestStream(), contentLength);
                    }
                    else
                    {
                        IoUtils.Copy(context.Request.RequestStream, clientRequest.GetRequestStream(), -1);
                    }
                }

                using (var response = clientRequest.GetResponse())
                {
                    var respStream = response.GetDecodingStream();
                    // The body sent on is decoded, yet the upstream headers are copied as they
                    // are, including any Content-Encoding.
                    context.Response.Headers = response.Headers;
                    context.Response.StatusCode = response.StatusCode;
                    context.Response.StatusDescription = response.StatusDescription;
                    // Connection: close is forced because response length and framing from a
                    // violating server can't be relied on for reuse.
                    context.Response.Connection = "close";

                    SetCloseConnectionHeaders(context.Response);

                    // Copying response body
                    Logger.Verbose("Writing response from {0} to the client", context.Request.RequestUrl);
                    WriteResponse(context, respStream, proxyRequestStatistics);
                }
            }
        }

        /// <summary>
        /// Hosts whose Server header is nginx/0.3.x are switched to HTTP/1.0 for the whole process;
        /// the list is never cleared.
        /// </summary>
        protected virtual bool CheckIfOldHost(string host, string server)
        {
            if (string.IsNullOrEmpty(host) || string.IsNullOrEmpty(server))
            {
                return false;
            }

            // HTTP 1.1 creates problems with this web server
            if (server.StartsWith("nginx/0.3"))
            {
                HttpWebRequestMapping.AddHttpOverridenHost(host);
                return true;
            }

            return false;
        }

        private void ProcessWithHttpWebRequest(HttpServerContext context, ProxyRequestStatistics proxyRequestStatistics)
        {
            // Creating web request
            var webRequest = HttpWebRequestMapping.CreateWebRequest(context.Request, Proxy, proxyRequestStatistics);

            BeforeSendRequest(context, webRequest);

            HttpWebResponse webResponse = null;

            try
            {
                webResponse = webRequest.GetResponse() as HttpWebResponse;
                if (webResponse == null)
                {
                    throw new HttpException(string.Format("Error getting web response for {0}", context.Request.RequestUrl));
                }

                Logger.Verbose("Got response from {0}", context.Request.RequestUrl);

                // The return value is ignored; only the side effect of marking the host counts.
                CheckIfOldHost(webRequest.Host, webResponse.Server);

                CopyWebResponse(webResponse, context, proxyRequestStatistics);
            }
            catch (WebException webException)
            {
                if (webException.Response is HttpWebResponse)
                {
                    var response = webException.Response as HttpWebResponse;

                    // Error pages (4xx/5xx) that are large or of unknown length are fetched again
                    // with the raw client instead of being streamed from the WebException
                    // response.
                    if ((int) response.StatusCode >= 400)
                    {
                        // Error page is returned
                        if (response.ContentLength > 60000 || response.ContentLength == -1)
                        {
                            // This case caused too many problems because response content is close to
                            // full response is many cases. So this response can be too large.
                            // Reprocessing it with HttpClientRequest
                            if (response.ContentType.StartsWith("text/html"))
                            {
                                // This repeats the request; for a method with a body the body
                                // stream has already been read, so the resend can't include it.
                                ProcessWithHttpClientRequest(context, proxyRequestStatistics);
                                return;
                            }
                        }
                    }

                    Logger.Verbose("Got response from {0}", context.Request.RequestUrl);
                    // The copy error is swallowed because the client connection is the likely
                    // cause and the error response has already started.
                    CopyWebResponseQuietly(response, context, proxyRequestStatistics);
                    return;
                }

                if (webException.Status == WebExceptionStatus.ServerProtocolViolation)
                {
                    // HttpWebResponse reads only first response header
                    Logger.Verbose("Response from {0} violates http protocol. Processing it with HttpClientRequest", context.Request.RequestUrl);
                    // The fallback runs before the host is recorded, so if it throws, the host is
                    // not added to the list.
                    ProcessWithHttpClientRequest(context, proxyRequestStatistics);
                    AddViolationHost(context.Request.Host);
                    return;
                }


                Logger.Verbose("Got web exception from {0}: {1}", context.Request.RequestUrl, StringUtils.FormatException(webException));

                switch (webException.Status)
                {
                    case WebExceptionStatus.Timeout:
                        // Time out trying to connecting
                        ReturnEmptyResponse(context, (int) HttpStatusCode.RequestTimeout, "Request Timeout");
                        break;

                    default:
                        // Otherwise forwarding WebException to the outer exception block
                        throw;
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(StringUtils.FormatException(ex));
                throw;
            }
            finally
            {
                Logger.Verbose("Closing http server context for {0}", context.Request.RequestUrl);
                // The webException.Response path is not closed here; only the response obtained
                // normally is released.
                if (webResponse != null)
                {
                    // Closing response and freeing underlying streams
                    try
                    {
                        webResponse.Close();
                    }
                    catch (Exception ex)
                    {
                        Logger.Verbose("Error closing HttpWebResponse from {0}: {1}", context.Request.RequestUrl, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Copies http web response to the context.Response
        /// </summary>
        /// <param name="webResponse">Web response</param>
        /// <param name="context">Context</param>
        /// <param name="proxyRequestStatistics">Request statistics</param>
        private void CopyWebResponse(HttpWebResponse webResponse, HttpServerContext context, ProxyRequestStatistics proxyRequestStatistics)
        {
            // Header bytes are counted as received traffic; the body is added in WriteResponse.
            proxyRequestStatistics.BytesReceived += webResponse.Headers.ToByteArray().Length;

            // Copying response headers
            HttpWebResponseMapping.CopyResponse(webResponse, context.Response);

            Logger.Verbose("Response status code is {0}, writing response body to client", webResponse.StatusCode);

            // Copying response body
            var respStream = webResponse.GetResponseStream();
            try
            {
                WriteResponse(context, respStream, proxyRequestStatistics);
            }
            finally
            {
                // GetResponseStream can return null; WriteResponse would have failed before this
                // point in that case.
                if (respStream != null)
                {
                    respStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Copies web response, wrapping all erros in try/catch block
        /// </summary>
        /// <param name="webResponse">Web response</param>
        /// <param name="context">Context</param>
        /// <param name="proxyRequestStatistics">Request statistics</param>
        private void CopyWebResponseQuietly(HttpWebResponse webResponse, HttpServerContext context, ProxyRequestStatistics proxyRequestStatistics)
        {
            try
            {
                CopyWebResponse(webResponse, context, proxyRequestStatistics);
            }
            catch (Exception ex)
            {
                Logger.Warn("Ignoring following error while copying response to client: {0}", ex);
            }
        }


        protected virtual Stream PrepareOutputStream(HttpResponse response)
        {
            // IsGzipEnabled has a private setter and nothing here sets it, so it stays false
            // unless set elsewhere in this class.
            if (IsGzipEnabled)
            {
                // A body that is already gzipped or has a known length is passed through, because
                // compression would conflict with its encoding or its declared length.
                if (StringUtils.Contains(response.ContentEncoding, "gzip") || response.ContentLength >= 0)
                {
                    // If response has content length or enocoded with gzip then no need to compress it
                    return response.ResponseStream;
                }

                response.ContentEncoding = "gzip";
                // The GZipStream has to be disposed or flushed by the caller to write the gzip
                // trailer; Response.Flush alone does not do that.
                return new GZipStream(response.ResponseStream, CompressionMode.Compress);
            }

            return response.ResponseStream;
        }

        protected void SetCloseConnectionHeaders(HttpResponse response)
        {
            // TransferEncoding is cleared, so the body is delimited by closing the connection
            // instead of by chunks.
            response.TransferEncoding = null;
            response.Connection = "close";
            response.KeepAlive = null;
        }

        protected void SetClearCacheRequestHeaders(HttpServerContext context)
        {
            context.Request.Headers.SetHeader("Cache-Control", "no-cache, no-store, must-revalidate");
            context.Request.Headers.SetHeader("Pragma", "no-cache");
            // Turns the client's request into an unconditional, uncached fetch upstream.
            context.Request.Headers.SetHeader("Expires", "0");
            context.Request.Headers.SetHeader("Connection", "close");
            context.Request.Headers.RemoveHeader("If-Modified-Since");
        }

        /// <summary>
        /// Prepares response for closing connection
        /// </summary>
        /// <param name="response">HttpResponse</param>
        protected virtual Stream PrepareCloseConnectionResponse(HttpResponse response)
        {
            SetCloseConnectionHeaders(response);
            return PrepareOutputStream(response);
        }

        protected virtual Stream PrepareResponse(HttpResponse response)
        {
            if (!IsPersistantConnectionsEnabled)
            {
                return PrepareCloseConnectionResponse(response);
            }

            // There's no need in setting 'Connection: Close' header
            if (response.ContentLength > 0 && response.HttpVersion == "HTTP/1.1")
            {
                // Letting connection be persistent if HTTP/1.1 protocol, because default is 'Connection: Keep-Alive'
                // Response length is known. We calculate it calculating contentLength in HttpResponse
                return PrepareOutputStream(response);
            }

            // Closing connection implicitly
            return PrepareCloseConnectionResponse(response);
        }

        protected virtual void WriteResponse(HttpServerContext context, Stream responseStream, ProxyRequestStatistics proxyRequestStatistics)
        {
            // Http 304 (Not Modified) / Http 204 must have no body
            if (context.Response.StatusCode == (int) HttpStatusCode.NotModified || context.Response.StatusCode == (int) HttpStatusCode.NoContent)
            {
                // Nginx can return content-length:-1 even to HTTP 304 (Not Modified)
                SetCloseConnectionHeaders(context.Response);

                // Content-length will be set to 0, because there's no body
                var clientStream = PrepareResponse(context.Response);
                clientStream.Flush();
            }
            else
            {
                var clientStream = PrepareResponse(context.Response);
                // Content-Length bounds the copy; -1 copies until upstream EOF. Copy errors are
                // swallowed and reflected only in the byte count.
                proxyRequestStatistics.BytesReceived += IoUtils.CopyQuietly(responseStream, clientStream, context.Response.ContentLength);
                context.Response.Flush();
            }
        }

        /// <summary>
        /// Gets request url
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>Request url</returns>
        private string GetRequestUrl(HttpServerContext context)
        {
            return context.Request != null && !string.IsNullOrEmpty(context.Request.RequestUrl) ? 
                context.Request.RequestUrl : 
                string.Empty;
        }

        /// <summary>
        /// Gets request url wrapped with http:// or https:// for https connections
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>Request url</returns>
        protected string GetRequestUrlWithPrefix(HttpServerContext context)
        {
            var requestUrl = GetRequestUrl(context);

            // Requests on an SSL connection carry only a relative URL, so the scheme is added.
            if (context.IsSslConnection)
            {
                // https connection has been already established
                return "https://" + requestUrl;
            }

            return requestUrl.StartsWith("http://") ? 
                requestUrl : 
                "http://" + requestUrl;
        }
    }
}
