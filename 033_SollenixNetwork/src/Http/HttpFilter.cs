using System;
using System.IO;
using System.Text;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;
using Sollenix.Filter;
using Sollenix.Network.Filter;
using Sollenix.Network.Http.Protocol;

namespace Sollenix.Network.Http
{
    /// <summary>
    /// This filter listens to HTTP traffic and detects http requests.
    /// </summary>
    public class HttpFilter : BaseFilter
    {
        #region Constructors

        /// <summary>
        /// Creates new instance of the filter 
        /// </summary>
        /// <param name="connectionContext">Connection context</param>
        public HttpFilter(ConnectionContext connectionContext)
            : base(connectionContext)
		{
		}

		#endregion

		#region Static

		/// <summary>
		/// Checks first package for standard http protocol verbs
		/// </summary>
		/// <param name="sendBytes">Bytes to send</param>
		/// <returns>True if the request is http</returns>
		public static bool IsHttpRequest(byte[] sendBytes)
		{
			if (sendBytes == null || sendBytes.Length == 0)
			{
				return false;
			}
			// Trying to find HTTP/1.x string (if it's response, this string should appear soon)
			int idx = Array.IndexOf(sendBytes, (byte)'\n');
			// This check wins over the verb check below, so a long first line without "HTTP/" near
			// its end returns false even if it starts with a valid verb.
			if (idx >= 14)
			{
				string line = HttpUtils.DefaultHttpEncoding.GetString(sendBytes, idx - 10, 10).Trim();
				return line.ToUpperInvariant().Contains("HTTP/");
			}

			// Requests are told apart by their leading token; "GET /" gives an IndexOfVerb of 3
			// and the method "GET".
			int IndexOfVerb = Array.IndexOf(sendBytes, (byte)' ');
			// Zero means the data starts with a space, and -1 means there is no space at all;
			// either way there is no method to test.
			if (IndexOfVerb <= 0)
			{
				return false;
			}
			string method = HttpUtils.DefaultHttpEncoding.GetString(sendBytes, 0, IndexOfVerb).Trim().ToUpperInvariant();
			// WebDAV verbs are not in IsValidMethod, so a short WebDAV request line is not treated
			// as HTTP here.
			return HttpMethod.IsValidMethod(method);
		}

		#endregion

		#region BaseFilter implementation
		/// <summary>
		/// Start http filter
		/// </summary>
		public override void Filter()
		{
			try
			{
				// Each pass handles one request and its response; the loop goes on while both
				// sides stay open, which is what keep-alive connections rely on.
				while (!Context.LocalStream.IsClosed && !Context.RemoteStream.IsClosed)
				{
					// Fresh recording streams are made on each pass, so bytes recorded for one
					// exchange are never replayed with the next.
					using (var localRecordingStream = new RecordingStream(Context.LocalStream))
					using (var remoteRecordingStream = new RecordingStream(Context.RemoteStream))
					{
						try
						{
							//Recording is enabled in this method
							ProcessConnection(localRecordingStream, remoteRecordingStream);
						}
						catch (Exception ex)
						{
							Logger.Warn("Error while processing connection: {0}", StringUtils.FormatException(ex));
							// Recorded bytes must be written out before Bypass so the peer gets
							// the partly read message ahead of the raw passthrough.
							BypassRecordedData(localRecordingStream, remoteRecordingStream);
							Bypass();
						}
						finally
						{
							// This runs after a clean exchange too; by then the buffers were reset
							// after parsing, so only body bytes read and recorded since then are
							// written.
							BypassRecordedData(localRecordingStream, remoteRecordingStream);
						}
					}
				}
			}
			finally
			{
				//End of filter execution
				BypassLastChunks();
			}
		}
		#endregion

		#region Http processing
		/// <summary>
		/// Gets request from local stream, processes it, gets response from remote stream, processes it and writes them to underlying streams
		/// </summary>
		private void ProcessConnection(RecordingStream localRecordingStream, RecordingStream remoteRecordingStream)
		{
			// Reading HTTP request
			HttpRequest request = GetHttpRequest(localRecordingStream);
			// Null is returned only when parsing failed because the local stream closed; other
			// parse errors propagate to Filter.
			if (request == null)
			{
				// Local stream was closed
				return;
			}

			// Number of bytes written before receiving and processing requests and responses
			long startBytesSent = Context.LocalFilteredStream.BytesWritten;
			long startBytesReceived = Context.RemoteStream.BytesWritten;

			var filteringContext = new FilteringContext(request.RequestUrl, request.Referer);

			try
			{
				// Processes request and response itself, then writes response to the local stream
				// It's main place where filtering is doing
				HttpResponse response = ProcessRequest(request, filteringContext, remoteRecordingStream);

				// Null means the request was bypassed as WebSocket or the remote side closed, and
				// no event is raised for it.
				if (response != null)
				{
					// Sending event
					FilteredRequestEventArgs evt = CreateFilteredRequestEventArgs(filteringContext, startBytesReceived, startBytesSent, response, null);
					DriverApi.InvokeRequestFiltered(this, evt);

					// Only responses that get an event are kept here; blocked responses from the
					// request filter count too.
					Context.LastResponse = response;
				}
			}
			catch(Exception ex)
			{
				FilteredRequestEventArgs evt = CreateFilteredRequestEventArgs(filteringContext, startBytesReceived, startBytesSent, null, ex);
				DriverApi.InvokeRequestFiltered(this, evt);
				// The failure event is raised first, and then the error is rethrown so Filter can
				// replay recorded data and bypass.
				throw;
			}
		}

		/// <summary>
		/// Creates filtered request event args
		/// </summary>
		private FilteredRequestEventArgs CreateFilteredRequestEventArgs(
			FilteringContext filteringContext,
			long startBytesReceived,
			long startBytesSent,
			HttpResponse response,
			Exception exception)
		{
			// Stream counters only grow, so these differences are never negative; for example 1500
			// at the start and 4200 now gives 2700.
			long bytesSent = Context.LocalFilteredStream.BytesWritten - startBytesSent;
			long bytesReceived = Context.RemoteStream.BytesWritten - startBytesReceived;

			if (exception != null)
			{
				return new FilteredRequestEventArgs(filteringContext, bytesReceived, bytesSent, exception);
			}

			// Reached only with a response, which the call sites guarantee when exception is null.
			return new FilteredRequestEventArgs(filteringContext, bytesReceived, bytesSent, response.ContentDisposition);
		}

		/// <summary>
		/// Processes http request and return http response
		/// </summary>
		private HttpResponse ProcessRequest(
			HttpRequest request,
			FilteringContext filteringContext,
			RecordingStream remoteRecordingStream)
		{
			Logger.Verbose("TCP id={0} Checking request with HttpRequestFilter", Context.Connection.Id);
			// Checking request with rule list (if any rule matches, filter this request and return resulted response)
			HttpBlockedResponse filteringResponse = Context.Configuration.HttpRequestFilter.FilterRequest(request, filteringContext);

			// A blocked request is answered locally and never reaches the server.
			if (filteringResponse != null)
			{
				Logger.Verbose("TCP id={0} Request has been blocked", Context.Connection.Id);
				// Writing filtered response to the application
				filteringResponse.Write(Context.RemoteFilteredStream);

				// When the blocked response is not keep-alive, closing here ends the Filter loop.
				if (!filteringResponse.IsKeepAlive)
				{
					// Close the application connection
					Context.Connection.Close();
				}

				return filteringResponse;
			}

			// Writing http request headers to remote server
			WriteHttpRequest(request, Context.LocalFilteredStream);

			if (request.IsWebSocket)
			{
				// Web socket requests
				Logger.Verbose("TCP id={0} Request is WebSocket, bypassing it", Context.Connection.Id);
				// After the upgrade the traffic is no longer HTTP, so the rest of the connection
				// is relayed raw.
				Bypass();
				return null;
			}

			// A closed remote stream that still holds buffered bytes is still read, so only a
			// closed and drained stream ends the exchange here.
			if (Context.RemoteStream.IsClosedAndEmpty)
			{
				// Remote stream is closed and has no more data to read
				Logger.Verbose("TCP id={0} Request remote stream is already closed and empty, exiting", Context.Connection.Id);
				return null;
			}

			// Reading http response
			HttpResponse response = GetResponse(remoteRecordingStream);
			if (response == null)
			{
				// Remote stream was closed
				return null;
			}

			// Parsing response headers, filtering it with rule list and writing it to the application or calls import event
			if (Context.Configuration.HttpResponseFilter.FilterResponse(request, response, Context.RemoteFilteredStream, filteringContext))
			{
				Logger.Verbose("TCP id={0} Response has been filtered", Context.Connection.Id);
			}
			else
			{
				Logger.Verbose("TCP id={0} Response has been bypassed, writing it to client", Context.Connection.Id);
				WriteHttpResponse(response, Context.RemoteFilteredStream);
			}

			// The close comes after the response is written, so the client receives the full reply
			// first.
			if (!response.IsKeepAlive)
			{
				Logger.Verbose("TCP id={0} Response is not keep-alive, closing connection", Context.Connection.Id);
				Context.Connection.Close();
			}

			return response;
		}

		/// <summary>
		/// Gets http request from local client
		/// </summary>
		private HttpRequest GetHttpRequest(RecordingStream localRecordingStream)
		{
			Logger.Verbose("TCP id={0} Reading HTTP request", Context.Connection.Id);

			// Recording is on during parsing so the raw bytes can be replayed if parsing or
			// filtering fails.
			localRecordingStream.IsReadRecordingEnabled = true;
			try
			{
				var request = new HttpRequest(localRecordingStream);
				Logger.Verbose("TCP id={0} {1} {2} {3}", Context.Connection.Id, request.Method, request.RequestUrl, request.Version);

				// Once parsing succeeds the recorded header bytes are discarded, because the
				// request is rewritten from the parsed object instead.
				localRecordingStream.ResetReadRecordedBuffer();
				return request;
			}
			catch (System.Net.ProtocolViolationException)
			{
				// A protocol error on a closed stream means an orderly end of the connection; on
				// an open stream it is a real error.
				if (Context.LocalStream.IsClosed)
				{
					Logger.Verbose("TCP id={0} Local stream was closed, returning null", Context.Connection.Id);
					return null;
				}
				throw;
			}
			finally
			{
				// Recording is turned off in all cases, so the body bytes copied later are not
				// recorded.
				localRecordingStream.IsReadRecordingEnabled = false;
			}
		}

		/// <summary>
		/// Gets the http response from remote server
		/// </summary>
		private HttpResponse GetResponse(RecordingStream remoteRecordingStream)
		{
			Logger.Verbose("TCP id={0} Reading HTTP response", Context.Connection.Id);

			remoteRecordingStream.IsReadRecordingEnabled = true;
			try
			{
				var response = new HttpResponse(remoteRecordingStream);
				// The buffer is reset before the log call, so a failure in logging cannot leave
				// header bytes to be replayed twice.
				remoteRecordingStream.ResetReadRecordedBuffer();
				Logger.Verbose("TCP id={0} {1}", Context.Connection.Id, response.StatusLine);
				return response;
			}
			catch (System.Net.ProtocolViolationException)
			{
				if(Context.RemoteStream.IsClosed)
				{
					Logger.Verbose("TCP id={0} Remote stream was closed, returning null", Context.Connection.Id);
					return null;
				}
				throw;
			}
			finally
			{
				remoteRecordingStream.IsReadRecordingEnabled = false;
			}
		}
		#endregion

		#region Writing to application
		/// <summary>
		/// Writes http request headers to the remote server
		/// </summary>
		private void WriteHttpRequest(HttpRequest request, Stream stream)
		{
			// This must run before serializing, because the byte array is built from the changed
			// headers.
			TransformRequest(request);

			Logger.Verbose("TCP id={0} Writing HTTP request to remote client", Context.Connection.Id);
			//Writing request headers
			IoUtils.Write(stream, request.ToByteArray());

			// Writing request HTTP entity body
			if (HttpMethod.HasEntityBody(request.Method))
			{
				WriteEntityBody(request, stream);
			}
		}

		/// <summary>
		/// Transforms HTTP request headers:
		/// # Accept-Encoding: gzip
		/// # Remove TE header field
		/// # Remove caching headers if needed
		/// </summary>
		private void TransformRequest(HttpRequest request)
		{
			// Enabling only GZIP compression
			if (request.AcceptEncoding != null)
				request.AcceptEncoding = "gzip";

			// Removing TE header, since we don't support it for now
			request.Headers.RemoveHeader(HttpRequestHeader.TE);

			// Removing Expect: 100-continue header, as we are not able to handle such requests for the time being
			request.Headers.RemoveHeader(HttpRequestHeader.EXPECT);

			// Process request for cache-busting urls
			// This is due to HTTP caching issues
			if (ProxyCacheManager.ShouldClearCache(request.RequestUrl))
			{
				// These headers and Connection: close make the server send a fresh, full response
				// and end the connection after it.
				request.CacheControl = "no-cache, no-store, must-revalidate";
				request.Pragma = "no-cache";
				request.Expires = "Mon, 1 Jan 2001 10:00:00 GMT";
				request.Connection = "close";
				request.IfModifiedSince = null;
			}
		}

		/// <summary>
		/// Writes http response headers to the local client
		/// </summary>
		private void WriteHttpResponse(HttpResponse response, Stream stream)
		{
			Logger.Verbose("TCP id={0} Writing HTTP response to local client", Context.Connection.Id);
			
			// Responses with status 204 are always sent with keep-alive off, so the connection
			// closes after them.
			if (response.StatusCode == 204)
			{
				response.IsKeepAlive = false;
			}

			//Writing response headers
			IoUtils.Write(stream, response.ToByteArray());

			if (StatusCode.HasEntityBody(response.StatusCode))
			{
				WriteEntityBody(response, stream);
			}
		}

		/// <summary>
		/// Writes HTTP entity body to the stream
		/// </summary>
		private void WriteEntityBody(HttpBase httpEntity, Stream stream)
		{
			long contentLength = httpEntity.ContentLength;

			// Chunked takes precedence over Content-Length, and the body is re-chunked from the
			// decoded stream rather than copied raw.
			if (httpEntity.IsChunked)
			{
				Logger.Verbose("TCP id={0} {1} writing body Transfer-Encoding: chunked", Context.Connection.Id, httpEntity.StatusLine);
#pragma warning disable 612,618
				using (var chunkedStream = new ChunkedStream(stream))
				{
					IoUtils.Copy(httpEntity.DecodingStream, chunkedStream, -1);
				}
#pragma warning restore 612,618
			}
			else if (contentLength >= 0)
			{
				Logger.Verbose("TCP id={0} {1} writing body Content-Length: {2}", Context.Connection.Id, httpEntity.StatusLine, contentLength);
				IoUtils.Copy(httpEntity.ConnectionStream, stream, contentLength);
			}
			else
			{
				Logger.Verbose("TCP id={0} {1} writing body until disconnect", Context.Connection.Id, httpEntity.StatusLine);
				// With neither chunking nor a length, the body ends when the connection closes, so
				// the copy runs to the end of the stream.
				IoUtils.Copy(httpEntity.ConnectionStream, stream, -1);
			}
		}
		#endregion

		#region Cleanup methods
		/// <summary>
		/// Bypasses last data from local and remote streams
		/// </summary>
		/// <remarks>
		/// The problem is the following:
		/// Suppose we have good-form http request with no body and http response with no body.
		/// Filtering logic is waiting for request first and then responds. So when we read response,
		/// we may have some unread bytes in the remote stream and will lose it during filter finalization.
		/// This method returns all such data.
		/// </remarks>
		private void BypassLastChunks()
		{
			// Available is read before IsClosed, so data buffered on a stream that has just closed
			// is still checked first.
			if (Context.LocalStream.Available > 0 && !Context.LocalStream.IsClosed)
			{
				Logger.Verbose("TCP id={0} Bypassing local last chunks of length: {1}", Context.Connection.Id, Context.LocalStream.Available);
				IoUtils.Copy(Context.LocalStream, Context.LocalFilteredStream, Context.LocalStream.Available);
			}

			if (Context.RemoteStream.Available > 0 && !Context.RemoteStream.IsClosed)
			{
				Logger.Verbose("TCP id={0} Bypassing remote last chunks of length: {1}", Context.Connection.Id, Context.RemoteStream.Available);
				IoUtils.Copy(Context.RemoteStream, Context.RemoteFilteredStream, Context.RemoteStream.Available);
			}
		}

		/// <summary>
		/// Bypasses recorded data from local and remote streams
		/// </summary>
		/// <remarks>
		/// The problem is the following:
		/// Suppose we have http request with body and with content-length header and now we asked local stream for N
		/// bytes. Some filtering on the server side might happen and our filtering layer now is waiting for the response.
		/// Local stream still contains N bytes and we should return them, they will be lost. This method returns all such data.
		/// </remarks>
		private void BypassRecordedData(RecordingStream localRecordingStream, RecordingStream remoteRecordingStream)
		{
			// Return all recorded buffers
			byte[] bytesLt = localRecordingStream.ResetReadRecordedBuffer();
			byte[] bytesRt = remoteRecordingStream.ResetReadRecordedBuffer();

			if (bytesLt.Length > 0)
			{
				Logger.Verbose("TCP id={0} Bypassing local recorded data of length: {1}",
					Context.Connection.Id, bytesLt.Length);
				Context.LocalFilteredStream.Write(bytesLt, 0, bytesLt.Length);
			}
			if (bytesRt.Length > 0)
			{
				Logger.Verbose("TCP id={0} Bypassing remote recorded data of length: {1}",
					Context.Connection.Id, bytesRt.Length);
				Context.RemoteFilteredStream.Write(bytesRt, 0, bytesRt.Length);
			}
		}
		#endregion
	}
}
