using System;
using System.IO;
using System.Net;

using Sollenix.Commons.IO;

using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;
using Sollenix.Filter.Http;
using Sollenix.Http.Protocol;

namespace Sollenix.Filter.Proxy
{
    /// <summary>
    /// Http proxy server
    /// </summary>
    public class HttpProxyServer : BaseHttpServer
    {
        public HttpProxyServer(IPAddress address, int port)
            : base(address, port)
        {
        }

        /// <summary>
        /// Processes a http request, filtering it if it is need
        /// </summary>
        /// <param name="request">Request</param>
        /// <param name="proxyContext">Proxy context</param>
        /// <param name="filteringContext">Filtering context</param>
        protected override void ProcessRequest(HttpRequest request, HttpProxyConnectionContext proxyContext, FilteringContext filteringContext)
        {
            // CONNECT requests are tunnelled. Every other method is relayed and filtered as plain
            // HTTP.
            if (request.Method == "CONNECT")
            {
                ProcessHttpsRequest(request, proxyContext, filteringContext);
                return;
            }
            
            ProcessHttpRequest(request, proxyContext, filteringContext);
        }

        /// <summary>
        /// Processes a http request
        /// </summary>
        /// <param name="request">Http request</param>
        /// <param name="context">Connection context</param>
        /// <param name="filteringContext">Filtering context. Already initialized</param>
        private void ProcessHttpRequest(HttpRequest request, HttpProxyConnectionContext context, FilteringContext filteringContext)
        {
            Logger.Verbose("TCP id={0} Processing http request to {1}", context.Id, filteringContext.RequestUrl);

            var proxyRequestStatistics = new ProxyRequestStatistics();

            try
            {
                Logger.Verbose("TCP id={0} Checking request with HttpRequestFilter", context.Id);
                // A true result means the client has already been answered and statistics
                // published. Nothing more may be written for this request.
                if (FilterRequest(context, filteringContext))
                {
                    return;
                }

                // Transforms request (change headers, etc.) to make it usable
                TransformRequest(request, filteringContext);

                // Determines if request has an entity body and needs to writing one to the end point
                bool requestHasEntityBody = request.HasEntityBody;

                // Writes request to remote client. Request must be sent to
                // client as it is and server should not modify it in its original state.
                HttpResponse response = WriteHttpRequest(request, context, proxyRequestStatistics, filteringContext, requestHasEntityBody);

                // Checks if response is null because remote stream was disconnected due to keep-alive
                if (response == null)
                {
                    // This is possible, but recreating new end-point in WriteHttpRequest didn't help and second attempt ended in failure
                    return;
                }

                var messageProcessor = FilteringServiceLocator.FilteringManager.HttpResponseFilter;
                // Passing  http response through http response filter
                if (messageProcessor.FilterResponse(filteringContext, response, context.LocalStream))
                {
                    Logger.Verbose("TCP id={0} Response has been filtered", context.Id);
                }
                else
                {
                    Logger.Verbose("TCP id={0} Response has been bypassed, writing it to client", context.Id);
                    WriteHttpResponse(request, response, context);
                }

                // Statistics are published once per request, after the response has been fully
                // written.
                var requestFilteredMessage = CreateRequestFilteredMessage(filteringContext, proxyRequestStatistics);
                FilteringServiceLocator.PublishRequestFilteredMessage(requestFilteredMessage);

                // Determines if the connection is keep-alive and client still could send requests 
                if (!response.IsKeepAlive || !request.IsKeepAlive)
                {
                    // connection will be closed on leaving
                    Logger.Verbose("TCP id={0} Response (or request) is not keep-alive, closing connection", context.Id);
                    return;
                }

                // remote end-point was disconnected due to keep-alive
                if (!context.IsConnected)
                {
                    Logger.Verbose("TCP id={0} Connection to one of endpoints is closed, exiting.", context.Id);
                }
            }
            catch (Exception ex)
            {
                // Save data to statistics 
                RequestFilteredMessage requestFilteredMessage = CreateRequestFilteredMessage(filteringContext, 
                    proxyRequestStatistics, ex);
                FilteringServiceLocator.PublishRequestFilteredMessage(requestFilteredMessage);
                // The exception is rethrown after the statistics are published, so failed requests
                // still appear in the traffic statistics.
                throw;
            }
        }

        /// <summary>
        /// Passes the current request through filters
        /// </summary>
        /// <param name="context">Proxy connection context</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>If request was filtered - returns true, otherwise - false.</returns>
        private bool FilterRequest(HttpProxyConnectionContext context, FilteringContext filteringContext)
        {
            var messageProcessor = FilteringServiceLocator.FilteringManager.HttpRequestFilter;
            // Filtering http request
            var blockedResponse = messageProcessor.FilterRequest(filteringContext, context.LocalStream);

            // Maybe request was blocked as such. If so, stop processing this request
            if (blockedResponse == null)
            {
                return false;
            }

            Logger.Verbose("TCP id={0} Request has been blocked", filteringContext.Id);

            // Read Http request body to the end. So we can get more requests from the client.
            if (filteringContext.Request.HasEntityBody)
            {
                Logger.Verbose("TCP id={0} Request has entity body. We should read it before writing blocked response", filteringContext.Id);
                // The unread body has to be drained from the client stream first. Otherwise its
                // bytes would be parsed as the start of the next request on a keep-alive
                // connection. Passing -1 reads until the body ends.
                IoUtils.ReadToEndQuietly(filteringContext.Request.DecodingStream, -1L);
            }

            // Writing mimic blocked response to local client 
            blockedResponse.WriteResponseTo(context.LocalStream);

            // Also we should save data to statistics 
            var requestFilteredMessage = CreateRequestFilteredMessage(filteringContext, new ProxyRequestStatistics());
            FilteringServiceLocator.PublishRequestFilteredMessage(requestFilteredMessage);

            return true;
        }

        /// <summary>
        /// Processes a https request via http method CONNECT
        /// </summary>
        /// <param name="request">Http request</param>
        /// <param name="context">Connection context</param>
        /// <param name="filteringContext">Filtering context. Already initialized</param>
        private void ProcessHttpsRequest(HttpRequest request, HttpProxyConnectionContext context, FilteringContext filteringContext)
        {
            Logger.Verbose("TCP id={0} Processing https CONNECT request to {1}", context.Id, filteringContext.RequestUrl);

            if (FilterRequest(context, filteringContext))
            {
                return;
            }

            HttpRemoteEndPoint remote = context.GetRemoteEndPoint(filteringContext.RequestUri, false);
            // When the target is bypassed, the endpoint is the target itself, so the CONNECT line
            // is not forwarded. Only the local 200 reply is written.
            if (!GlobalProxy.Instance.IsBypassed(filteringContext.RequestUri))
            {
                SetProxyAuthorizationHeader(filteringContext);
                request.WriteTo(remote.RemoteStream);
                HttpResponse response = new HttpResponse(remote.RemoteStream);
                // Any status other than 200 from the upstream proxy aborts the tunnel. The
                // exception propagates, and no statistics message is published for this CONNECT.
                if (response.StatusCode != (int)HttpStatusCode.OK)
                {
                    throw new InvalidOperationException(string.Format("TCP id={0} Cannot connect to upstream proxy for {1}", context.Id, filteringContext.RequestUrl));
                }
            }

            // This reply is sent only after the upstream proxy has accepted the CONNECT, or when
            // the target is reached directly. From here on the client speaks raw bytes, usually
            // TLS, through the tunnel.
            IoUtils.Write(context.LocalStream, HttpUtils.DefaultHttpEncoding.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));

            // This call returns only once the tunnel ends. No further HTTP requests are parsed on
            // this connection afterwards.
            IoUtils.Tunnel(remote.RemoteStream, remote.RemoteClient, context.LocalStream, context.LocalClient, 5000);

            // Also we should save data to statistics 
            var requestFilteredMessage = CreateRequestFilteredMessage(filteringContext, new ProxyRequestStatistics());
            FilteringServiceLocator.PublishRequestFilteredMessage(requestFilteredMessage);
        }

        /// <summary>
        /// Writes request to remote endpoint
        /// </summary>
        /// <param name="request">HTTP request</param>
        /// <param name="context">Proxy connection context</param>
        /// <param name="proxyRequestStatistics">Request transmission statistics</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <param name="reconnect">True if we need to use new connection, false - if we can reuse the old one if it is
        /// available</param>
        /// <returns>HTTP response</returns>
        private HttpResponse WriteHttpRequest(HttpRequest request, HttpProxyConnectionContext context, ProxyRequestStatistics proxyRequestStatistics, FilteringContext filteringContext, bool reconnect)
        {
            var remoteEndPoint = context.GetRemoteEndPoint(filteringContext.RequestUri, reconnect);
            // The statistics point at the endpoint actually used. On a retry this is overwritten
            // with the new endpoint.
            proxyRequestStatistics.EndPoint = remoteEndPoint;
            bool entityBodyWritten = false;

            Logger.Verbose("TCP id={0} Writing HTTP request to remote client", context.Id);
			
            try
            {
                request.WriteTo(remoteEndPoint.RemoteStream);

                if (request.HasEntityBody)
                {
                    entityBodyWritten = true;
                    WriteEntityBody(request, remoteEndPoint.RemoteStream, context);
                }

                return GetHttpResponse(context, remoteEndPoint.RemoteStream);
            }
            catch (Exception ex)
            {
                // If connection using is failed, trying to reconnect
                if ((ex is IOException || ex is ProtocolViolationException) && !reconnect && !entityBodyWritten)
                {
                    Logger.Verbose("TCP id={0} Existing endpoint is invalid because of {1}. Creating new endpoint.", context.Id, ex);
                    // Retry at most once, on a new connection. Passing true for reconnect stops
                    // any further recursion. The retry is only allowed while the body is unsent,
                    // because a partly consumed body stream cannot be replayed.
                    return WriteHttpRequest(request, context, proxyRequestStatistics, filteringContext, true);
                }

                throw;
            }
        }

        /// <summary>
        /// Transforms request according to possible workarounds and proxy settings
        /// Should be called only once before any invocation of WriteHttpRequest
        /// </summary>
        /// <param name="request">HTTP request</param>
        /// <param name="filteringContext">Filtering context</param>
        private void TransformRequest(HttpRequest request, FilteringContext filteringContext)
        {
            WorkaroundUtils.TransformHttpRequest(request, filteringContext);

            // If bypassed, we should change absolute-form (only valid when talking to proxies) method to origin-form
            if (GlobalProxy.Instance == null || GlobalProxy.Instance.IsBypassed(filteringContext.RequestUri))
            {
                filteringContext.RawUri = filteringContext.RelativeUri;
                request.Host = filteringContext.RequestUri.Host;
                // Origin servers do not read Proxy-Connection, so its value is moved into
                // Connection and the proxy header is dropped.
                request.Connection = request.ProxyConnection;
                request.ProxyConnection = null;
            }

            // Runs after the bypass check above. For bypassed URIs the method returns without
            // touching the header.
            SetProxyAuthorizationHeader(filteringContext);
        }

        private void SetProxyAuthorizationHeader(FilteringContext filteringContext)
        {
            // The header is only set when credentials exist and the request actually goes through
            // the upstream proxy.
            if (GlobalProxy.Instance.Credentials == null ||
                GlobalProxy.Instance.IsBypassed(filteringContext.RequestUri))
            {
                return;
            }

            var credentials = GlobalProxy.Instance.Credentials.GetCredential(filteringContext.RequestUri, "Basic");
            // For user "u" and password "p" this gives "u:p", and the header becomes "Basic dTpw".
            string credentialsString = $"{credentials.UserName}:{credentials.Password}";
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(credentialsString);
            string authorizationHeader = $"Basic {Convert.ToBase64String(bytes)}";

            // The header is set on the filtering context's request. That means it is present
            // before the request is written upstream.
            filteringContext.Request.ProxyAuthorization = authorizationHeader;
        }

        /// <summary>
        /// Writes response to local client
        /// </summary>
        /// <param name="request">HTTP request</param>
        /// <param name="response">HTTP response</param>
        /// <param name="context">Proxy connection context</param>
        private void WriteHttpResponse(HttpRequest request, HttpResponse response, HttpProxyConnectionContext context)
        {
            Logger.Verbose("TCP id={0} Writing HTTP response to local client", context.Id);

            response.WriteTo(context.LocalStream);
            // Responses to HEAD, and status codes that carry no body, are sent as headers only,
            // even if they declare a Content-Length.
            if (StatusCode.HasEntityBody(response.StatusCode) &&
                request.Method != "HEAD")
            {
                WriteEntityBody(response, context.LocalStream, context);
            }
        }

        /// <summary>
        /// Transmits http response as HTTP 0.9x, chunked encoded or not
        /// </summary>
        /// <param name="httpEntity">HTTP response</param>
        /// <param name="stream">Stream where to send</param>
        /// <param name="context">Proxy connection context</param>
        private void WriteEntityBody(HttpBase httpEntity, Stream stream, HttpProxyConnectionContext context)
        {
            long contentLength = httpEntity.ContentLength;

            // A chunked body is read decoded and re-encoded into chunks on the way out. The
            // ChunkedStream is disposed once the source is exhausted.
            if (httpEntity.IsChunked)
            {
                Logger.Verbose("TCP id={0} {1} writing body Transfer-Encoding: chunked", context.Id, httpEntity.StatusLine);
                using (var chunkedStream = new ChunkedStream(stream))
                {
                    IoUtils.Copy(httpEntity.DecodingStream, chunkedStream, -1L);
                }
            }
            else if (contentLength >= 0)
            {
                Logger.Verbose("TCP id={0} {1} writing body Content-Length: {2}", context.Id, httpEntity.StatusLine, contentLength);
                // Copying encoding stream because we need to transmit raw data 
                IoUtils.Copy(httpEntity.ConnectionStream, stream, contentLength);
            }
            else
            {
                Logger.Verbose("TCP id={0} {1} writing body until disconnect", context.Id, httpEntity.StatusLine);
                // Copying encoding stream because we need to transmit raw data 
                IoUtils.Copy(httpEntity.ConnectionStream, stream, -1L);
            }
        }

        /// <summary>
        /// Reads and applies workarounds for http response
        /// </summary>
        /// <param name="context">Proxy connection context</param>
        /// <param name="remoteStream">Stream where to read response from</param>
        /// <returns>Http response</returns>
        private HttpResponse GetHttpResponse(HttpProxyConnectionContext context, Stream remoteStream)
        {
            Logger.Verbose("TCP id={0} Reading HTTP response", context.Id);

            try
            {
                var response = new HttpResponse(remoteStream);
                Logger.Verbose("TCP id={0} {1}\r\n{2}", context.Id,
                    response.StatusLine, response.Headers);

                WorkaroundUtils.RemoveUnsupported(response);
                return response;
            }
            catch (ProtocolViolationException)
            {
                // remote stream was disconnected due to keep-alive
                if (!context.IsConnected)
                {
                    Logger.Verbose("TCP id={0} Remote stream was closed, returning null", context.Id);
                    // A null result signals that the remote closed a reused keep-alive connection
                    // before answering. The caller ends processing without writing a response.
                    return null;
                }

                // If the connection is still open, a protocol violation is a real parse error and
                // is rethrown.
                throw;
            }
        }

        /// <summary>
        /// Updates and return proxy handler statistics  
        /// </summary>
        private RequestFilteredMessage CreateRequestFilteredMessage(
            FilteringContext filteringContext, ProxyRequestStatistics proxyRequestStatistics, Exception exception = null)
        {
            var bytesSent = proxyRequestStatistics.BytesSent;
            var bytesReceived = proxyRequestStatistics.BytesReceived;

            // Note the argument order: received bytes come before sent bytes.
            return new RequestFilteredMessage(this, filteringContext, bytesReceived, bytesSent, exception);
        }
    }
}
