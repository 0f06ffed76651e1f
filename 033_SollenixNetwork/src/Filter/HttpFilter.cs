/*
 * Relays HTTP traffic one request/response pair at a time. Each pass reads a request from the
 * local stream and runs it through the request filter, then either writes a blocked response or
 * forwards the request and reads, validates and filters the matching response. Parsing happens
 * through recording streams, so any bytes read by a parse that did not finish are passed through
 * unchanged at the end of the pass. Per-request byte counts and timing are published on both
 * success and failure. Context.LastResponse is shared state: it is set after each exchange and
 * read both when a response fails to parse and when the keep-alive read timeout is set.
 */
using System;
using System.Net;
using System.Net;

using Sollenix.Filter;
using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;
using Sollenix.Commons.IO;
using Sollenix.Network.ProtocolFilter;
using Sollenix.Filter.Http;
using Sollenix.Filter.Rules;
using System.IO;

namespace Sollenix.Network.Filter
{
    public class HttpFilter : BaseFilter
    {
        public HttpFilter(ConnectionContext connectionContext) : base(connectionContext)
        {
        }

        /// <summary>
        /// Loops until either raw stream closes. Exceptions are logged and rethrown, but the
        /// finally block still replays recorded bytes and adjusts the timeout first.
        /// </summary>
        public override void Filter()
        {
            while (!Context.LocalStream.IsClosed && !Context.RemoteStream.IsClosed)
            {
                // Fresh recording streams for each pass keep bytes recorded in one exchange out of
                // the next.
                using (var localRecordingStream = new RecordingStream(Context.LocalStream))
                using (var remoteRecordingStream = new RecordingStream(Context.RemoteStream))
                {
                    try
                    {
                        try
                        {
                            ProcessConnection(localRecordingStream, remoteRecordingStream);
                        }
                        catch (Exception ex)
                        {
                            Logger.Warn("Error while processing connection: {0}", ex);
                            throw;
                        }
                    }
                    finally
                    {
                        // Bytes from a parse that completed were already cleared from the
                        // recording, so only bytes from an unfinished parse (for example a request
                        // that failed mid-header) are written on to the opposite side.
                        BypassRecordedData(localRecordingStream, remoteRecordingStream);
                        UpdateReadTimeout();
                    }
                }
            }
        }

        /// <summary>
        /// A null request, from a timeout or a closed local stream, ends the pass without
        /// publishing a message.
        /// </summary>
        private void ProcessConnection(RecordingStream localRecordingStream, RecordingStream remoteRecordingStream)
        {
            HttpRequest httpRequest = GetHttpRequest(localRecordingStream);
            if (httpRequest == null)
            {
                return;
            }

            // Baselines for per-request totals: a counter at 1000 before and 1450 after gives 450
            // bytes for this exchange.
            long startBytesSent = Context.LocalFilteredStream.BytesWritten;
            long startBytesReceived = Context.RemoteFilteredStream.BytesWritten;

            var filteringContext = new FilteringContext(Context.Connection.Id, httpRequest, Context.Connection.RemoteIpEndPoint, Context.Connection.ProcessName, Context.Connection.SslProperties.TlsServerName)
            {
                ProcessId = (int)Context.Connection.ProcessId
            };

            // start filtering request processing
            long currentTicks = DateTime.Now.Ticks;
            try
            {
                HttpResponse httpResponse = ProcessRequest(httpRequest, filteringContext, Context.RemoteFilteredStream, remoteRecordingStream);
                // A blocked or filtered response is non-null, so it is published. A WebSocket
                // request returns null after switching to bypass but is still published. Other
                // null results, such as a closed remote stream or an unparsable response, publish
                // nothing.
                if (httpResponse != null || filteringContext.IsContentType(ContentType.CONTENT_TYPE_WEBSOCKET))
                {
                    // publishing information about processed request
                    RequestFilteredMessage message = CreateRequestFilteredMessage(filteringContext, startBytesReceived, startBytesSent, currentTicks);
                    FilteringServiceLocator.PublishRequestFilteredMessage(message);
                }

                if (httpResponse != null)
                {
                    Context.LastResponse = httpResponse;
                }
            }
            catch (Exception ex)
            {
                // The failure message carries the exception, and the rethrow lets Filter log it
                // and still run its finally block.
                RequestFilteredMessage message = CreateRequestFilteredMessage(filteringContext, startBytesReceived, startBytesSent, currentTicks, ex);
                FilteringServiceLocator.PublishRequestFilteredMessage(message);
                throw;
            }
        }

        /// <summary>
        /// Byte totals are the deltas of the two BytesWritten counters since the baselines. Elapsed
        /// time is the difference in DateTime.Now ticks (100 ns units), added to the context
        /// statistics.
        /// </summary>
        private RequestFilteredMessage CreateRequestFilteredMessage(FilteringContext filteringContext, long startBytesReceived, long startBytesSent, long currentTicks, Exception exception = null)
        {
            long bytesSent = Context.LocalFilteredStream.BytesWritten - startBytesSent;
            long bytesReceived = Context.RemoteFilteredStream.BytesWritten - startBytesReceived;

            filteringContext.Statistics.AddProcessRequestTime(DateTime.Now.Ticks - currentTicks);

            return new RequestFilteredMessage(this, filteringContext, bytesReceived, bytesSent, exception);
        }

        private HttpResponse ProcessRequest(HttpRequest request, FilteringContext filteringContext, Stream remoteFilteredStream, RecordingStream remoteRecordingStream)
		{
			Logger.Verbose("TCP id={0} Checking request with HttpRequestFilter", Context.Connection.Id);
			HttpRequestFilter requestFilter = FilteringServiceLocator.FilteringManager.HttpRequestFilter;
			// A non-null result means the request is blocked and is never forwarded.
			HttpBlockedResponse blockedResponse = requestFilter.FilterRequest(filteringContext, remoteFilteredStream);
			if (blockedResponse != null)
			{
				Logger.Verbose("TCP id={0} Request has been blocked", Context.Connection.Id);
				if (request.HasEntityBody)
				{
					Logger.Verbose("TCP id={0} Request has entity body. We should read it before writing blocked response", Context.Connection.Id);
					// The body is still unread on the local stream; draining it keeps the next
					// pass from parsing body bytes as a new request.
					IoUtils.ReadToEndQuietly(request.DecodingStream);
				}
				// The blocked response goes to the same stream that carries real responses back to
				// the client.
				blockedResponse.WriteResponseTo(Context.RemoteFilteredStream);
				if (!blockedResponse.IsKeepAlive || !request.IsKeepAlive)
				{
					Context.Connection.Close();
				}
				return blockedResponse;
			}
			// Forwarded only after the request filter allowed it; WorkaroundUtils may rewrite it
			// before the headers are written.
			WriteHttpRequest(request, Context.LocalFilteredStream, filteringContext);
			if (filteringContext.IsContentType(ContentType.CONTENT_TYPE_WEBSOCKET))
			{
				Logger.Verbose("TCP id={0} Request is WebSocket, bypassing it", Context.Connection.Id);
				Bypass();
				// Returning null leaves LastResponse unchanged for WebSocket traffic.
				return null;
			}
			if (Context.RemoteStream.IsClosedAndEmpty)
			{
				Logger.Verbose("TCP id={0} Request remote stream is already closed and empty, exiting", Context.Connection.Id);
				return null;
			}
			HttpResponse response = GetResponse(remoteRecordingStream);
			if (response == null)
			{
				return null;
			}
			// Responses that fail the check against the request are skipped, and reading continues
			// with the next one.
			while (!WorkaroundUtils.CheckIsResponseValid(response, request))
			{
				response = GetResponse(remoteRecordingStream);
			}
			HttpResponseFilter responseFilter = FilteringServiceLocator.FilteringManager.HttpResponseFilter;
			// True means the filter has already written its output to the client; false means the
			// original response is copied unchanged.
			if (responseFilter.FilterResponse(filteringContext, response, Context.RemoteFilteredStream))
			{
				Logger.Verbose("TCP id={0} Response has been filtered", Context.Connection.Id);
			}
			else
			{
				Logger.Verbose("TCP id={0} Response has been bypassed, writing it to client", Context.Connection.Id);
				WriteHttpResponse(request, response, Context.RemoteFilteredStream);
			}
			// A 204 response has IsKeepAlive forced off in WriteHttpResponse, so it always closes
			// the connection here.
			if (!response.IsKeepAlive || !request.IsKeepAlive)
			{
				Logger.Verbose("TCP id={0} Response (or request) is not keep-alive, closing connection", Context.Connection.Id);
				Context.Connection.Close();
			}
			else if (!StatusCode.HasEntityBody(response.StatusCode) && Context.RemoteStream.Available > 0)
			{
				// A status without a body should leave nothing pending, so leftover remote bytes
				// mean the stream is out of step; closing avoids parsing them as the next
				// response.
				Logger.Warn("TCP id={0} Invalid response to {1}, closing connection", Context.Connection.Id, filteringContext.RequestUrl);
				Context.Connection.Close();
			}
			return response;
		}

        /// <summary>
        /// Reads HTTP request via proxy stream and returns it.
        /// </summary>
        /// <param name="localRecordingStream">Client stream</param>
        /// <returns>Request</returns>
        private HttpRequest GetHttpRequest(RecordingStream localRecordingStream)
		{
			Logger.Verbose("TCP id={0} Reading HTTP request", Context.Connection.Id);
			// Recording runs only during header parsing. After a successful parse the buffer is
			// cleared so those bytes are not replayed; on an exception they stay for
			// BypassRecordedData.
			localRecordingStream.IsReadRecordingEnabled = true;
			try
			{
				HttpRequest result = new HttpRequest(localRecordingStream);
				// Maps the Host header to the address this connection actually reached.
				SaveToDnsCache(result);
				Logger.Verbose("TCP id={0} {1} {2} {3}\r\n{4}", Context.Connection.Id, result.Method, result.RawUrl, result.Version, result.Headers);
				localRecordingStream.ResetReadRecordedBuffer();
				return result;
			}
			catch (TimeoutException)
			{
				Logger.Verbose("TCP id={0} Reading next HTTP request timed out, closing connection", Context.Connection.Id);
				Context.Connection.Close();
				return null;
			}
			catch (ProtocolViolationException)
			{
				// A protocol error on an already closed local stream is treated as a normal end;
				// otherwise it is rethrown.
				if (Context.LocalStream.IsClosed)
				{
					Logger.Verbose("TCP id={0} Local stream was closed, cleaning up connection", Context.Connection.Id);
					return null;
				}
				throw;
			}
			finally
			{
				localRecordingStream.IsReadRecordingEnabled = false;
			}
		}

        private void SaveToDnsCache(HttpRequest request)
        {
            if (request == null || request.Host == null)
            {
                Logger.Verbose("TCP id={0} Request or request host is empty. Do not add IP to DNS cache.", Context.Connection.Id);
                return;
            }

            // Loopback endpoints are never cached.
            if (IPAddress.IsLoopback(Context.Connection.RemoteIpEndPoint.Address))
            {
                Logger.Verbose("TCP id={0} Request is for loopback interface. Do not add IP to DNS cache.", Context.Connection.Id);
                return;
            }
            
            // Only logs; the address is cached whether or not the proxy filter is active.
            if (ProtocolFilter.PFAPI.pf_isFilterActive(Context.Connection.Id, ProtocolFilter.PF_FilterType.FT_PROXY))
            {
                Logger.Verbose("TCP id={0} Adding proxy ip to dns cache.", Context.Connection.Id);
            }

            string hostname = request.Host;
            IPAddress ip = Context.Connection.RemoteIpEndPoint.Address;
            DnsUtils.AddToCache(hostname, new IPAddress[] { ip });
        }

        private void WriteHttpRequest(HttpRequest request, Stream stream, FilteringContext filteringContext)
		{
			// The transformation runs before anything is written, so it can change the outgoing
			// headers.
			WorkaroundUtils.TransformHttpRequest(request, filteringContext);
			Logger.Verbose("TCP id={0} Writing HTTP request to remote client", Context.Connection.Id);
			request.WriteTo(stream);
			if (request.HasEntityBody)
			{
				WriteEntityBody(request, stream);
			}
		}

		/// <summary>
		/// Reads response from remote stream
		/// </summary>
		/// <param name="remoteRecordingStream">Remote stream</param>
		/// <returns>Response</returns>
		private HttpResponse GetResponse(RecordingStream remoteRecordingStream)
		{
			Logger.Verbose("TCP id={0} Reading HTTP response", Context.Connection.Id);
			// Mirrors GetHttpRequest. Unsupported parts are removed only after the recording is
			// cleared.
			remoteRecordingStream.IsReadRecordingEnabled = true;
			HttpResponse result;
			try
			{
				result = new HttpResponse(remoteRecordingStream);
				remoteRecordingStream.ResetReadRecordedBuffer();
				WorkaroundUtils.RemoveUnsupported(result);
				Logger.Verbose("TCP id={0} {1}\r\n{2}", new object[]
				{
					Context.Connection.Id,
					result.StatusLine,
					result.Headers
				});
			}
			catch (ProtocolViolationException)
			{
				if (Context.RemoteStream.IsClosed)
				{
					Logger.Verbose("TCP id={0} Remote stream was closed, returning null", Context.Connection.Id);
					return null;
				}
				// If an earlier exchange on this connection produced a response, a parse error
				// closes the connection and returns null instead of propagating.
				if (Context.LastResponse != null)
				{
					Context.Connection.Close();
					return null;
				}
				throw;
			}
			finally
			{
				remoteRecordingStream.IsReadRecordingEnabled = false;
			}
			return result;
		}

        /// <summary>
        /// Writes filtered response to browser.
        /// </summary>
        /// <param name="request">Current request</param>
        /// <param name="response">Current response (plain text if it was filtered)</param>
        /// <param name="stream">Stream</param>
        private void WriteHttpResponse(HttpRequest request, HttpResponse response, Stream stream)
		{
			Logger.Verbose("TCP id={0} Writing HTTP response to local client", Context.Connection.Id);
			if (response.StatusCode == 204)
			{
				// Forced before the headers are written; ProcessRequest then sees a non-keep-alive
				// response and closes the connection.
				response.IsKeepAlive = false;
			}
			response.WriteTo(stream);
			// A HEAD reply carries no body even when its headers describe one.
			if (StatusCode.HasEntityBody(response.StatusCode) && request.Method != "HEAD")
			{
				WriteEntityBody(response, stream);
			}
		}

		private void WriteEntityBody(HttpBase httpEntity, Stream stream)
		{
			long contentLength = httpEntity.ContentLength;
			// Chunked is checked first, so it wins over Content-Length. The decoded body is
			// chunked again on output.
			if (httpEntity.IsChunked)
			{
				Logger.Verbose("TCP id={0} {1} writing body Transfer-Encoding: chunked", Context.Connection.Id, httpEntity.StatusLine);
				using (ChunkedStream chunkedStream = new ChunkedStream(stream))
				{
					IoUtils.Copy(httpEntity.DecodingStream, chunkedStream);
					return;
				}
			}
			// Exactly contentLength raw bytes are copied; 0 copies nothing.
			if (contentLength >= 0L)
			{
				Logger.Verbose("TCP id={0} {1} writing body Content-Length: {2}", Context.Connection.Id, httpEntity.StatusLine, contentLength);
				IoUtils.Copy(httpEntity.ConnectionStream, stream, contentLength);
				return;
			}
			Logger.Verbose("TCP id={0} {1} writing body until disconnect", Context.Connection.Id, httpEntity.StatusLine);
			// With neither chunking nor a length, the body runs until the connection ends.
			IoUtils.Copy(httpEntity.ConnectionStream, stream);
		}

        private void BypassRecordedData(RecordingStream localRecordingStream, RecordingStream remoteRecordingStream)
        {
            // Resetting returns the recorded bytes and clears both buffers.
            byte[] localRecordedData = localRecordingStream.ResetReadRecordedBuffer();
            byte[] remoteRecordedData = remoteRecordingStream.ResetReadRecordedBuffer();

            // Nothing is written when the source raw stream is already closed.
            if (localRecordedData.Length > 0 && !Context.LocalStream.IsClosed)
            {
                Logger.Verbose("TCP id={0} Bypassing local recorded data of length: {1}", Context.Connection.Id, localRecordedData.Length);
                Context.LocalFilteredStream.Write(localRecordedData, 0, localRecordedData.Length);
            }
            if (remoteRecordedData.Length > 0 && !Context.RemoteStream.IsClosed)
            {
                Logger.Verbose("TCP id={0} Bypassing remote recorded data of length: {1}", Context.Connection.Id, remoteRecordedData.Length);
                Context.RemoteFilteredStream.Write(remoteRecordedData, 0, remoteRecordedData.Length);
            }
        }

        /// <summary>
        /// In keep alive mode read timeout may be increased (this is relevant for http-csp resources subscriptions)
        /// This method is called after response is fully sent to the browser
        /// </summary>
        private void UpdateReadTimeout()
        {
            HttpResponse lastResponse = Context.LastResponse;
            // Without a keep-alive last response, the current timeout is left unchanged.
            if (lastResponse == null || !lastResponse.IsKeepAlive)
            {
                return;
            }

            int keepAliveTimeout = lastResponse.KeepAliveTimeout;
            if (keepAliveTimeout <= 0)
            {
                // A missing or non-positive value falls back to 600 seconds.
                keepAliveTimeout = 600;
            }
            // Seconds to milliseconds: a keep-alive timeout of 5 gives 5000.
            Context.LocalStream.ReadTimeout = keepAliveTimeout * 1000;
        }
    }
}
