/*
 * Serves one WebSocket connection on top of an already parsed HTTP request. ProcessConnection
 * stores the context, output stream and callback in fields, performs the handshake, then reads
 * frames on the calling thread until the peer closes or the stream is disposed. Complete text
 * messages are decoded as UTF-8 and passed to the callback, whose reply is sent back as a text
 * frame, and pings are answered with pongs. Each ProcessConnection call overwrites the fields that
 * the receive loop reads.
 */
namespace Sollenix.Filter.WebSocket
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;

	using Sollenix.Commons.IO;
	using Sollenix.Commons.Utils;
	using Sollenix.Filter.Http;
	using Sollenix.Http.Protocol;

	public class WebSocketService
	{
		/// <summary>
		/// Client versions below this get a 426 response; the Sec-WebSocket-Version header is
		/// compared with it as an integer.
		/// </summary>
		private const int MIN_SUPPORTED_PROTOCOL_VERSION = 13;

		private FilteringContext m_FilteringContext;

		private System.IO.Stream m_OutputStream;

		/// <summary>
		/// Receives each complete text message together with the context; a non-null return value
		/// is sent back to the client as a text frame.
		/// </summary>
		private Func<string, FilteringContext, string> m_TextMessageReceivedCallback;

		public HttpBlockedResponse ProcessConnection(
			FilteringContext filteringContext,
			System.IO.Stream outputStream,
			Func<string, FilteringContext, string> textMessageReceivedCallback)
		{
			this.m_FilteringContext = filteringContext;
			this.m_OutputStream = outputStream;
			this.m_TextMessageReceivedCallback = textMessageReceivedCallback;

			var httpRequest = filteringContext.Request;

			// A non-null result is an error response (400 or 426) for the caller to send. On
			// success, the 101 response has already been written to outputStream.
			var handshakeResult = this.Handshake(httpRequest, outputStream);
			if (handshakeResult != null)
			{
				return handshakeResult;
			}

			Logger.Verbose("TCP id={0} handshake performed, start receiving WebSocket frames.", this.m_FilteringContext.Id);
			// Frames are read from the request's connection stream while replies go to
			// outputStream, and this call returns only when the loop ends.
			this.StartReceiving(httpRequest.ConnectionStream);

			// Connection will be processed asynchronously, so we don't need to return any response here
			return null;
		}

		private HttpBlockedResponse Handshake(HttpRequest httpRequest, System.IO.Stream outputStream)
		{
			// Validate we have WebSocket-like request
			if (!this.ValidateWebSocketRequest(httpRequest))
			{
				var response = HttpBlockedResponse.CreateResponse(400, "Bad Request", null);
				Logger.Verbose(
					"TCP id={0} Browser api request is not valid WebSocket request. Returning {1} {2}.",
					this.m_FilteringContext.Id,
					response.StatusCode,
					response.StatusDescription);
				return response;
			}

			// Negotiate versions
			var responseVersionsFailed = this.NegotiateProtocolVersions(httpRequest);
			if (responseVersionsFailed != null)
			{
				Logger.Verbose(
					"TCP id={0} WebSocket client sends the unsupported version, upgrade required. Returning {1} {2}.",
					this.m_FilteringContext.Id,
					responseVersionsFailed.StatusCode,
					responseVersionsFailed.StatusDescription);
				return responseVersionsFailed;
			}

			var clientKeyEncoded = httpRequest.Headers.GetHeader("Sec-WebSocket-Key");
			var serverKey = WebSocketUtils.ComputeResponseKey(clientKeyEncoded);

			var response2 = HttpBlockedResponse.CreateResponse(101, "Switching Protocols", null);
			response2.Headers.SetHeader("Connection", "Upgrade");
			response2.Headers.SetHeader("Upgrade", "websocket");
			response2.Headers.SetHeader("Sec-WebSocket-Accept", serverKey);

			response2.WriteResponseTo(outputStream);
			response2.IsKeepAlive = true;

			// Response will be sent manually, so we don't need to return response here
			return null;
		}

		private HttpBlockedResponse NegotiateProtocolVersions(HttpRequest httpRequest)
		{
			var version = httpRequest.Headers.GetHeader("Sec-WebSocket-Version");

			try
			{
				// int.Parse throws on a non-numeric header; the catch logs the error and rethrows,
				// so the exception reaches ProcessConnection's caller. For example, version 8
				// yields 426, while version 13 or higher yields null.
				int clientVersion = int.Parse(version);
				if (clientVersion < MIN_SUPPORTED_PROTOCOL_VERSION)
				{
					// Server does not support this version, bad request
					var response = HttpBlockedResponse.CreateResponse(426, "Upgrade Required", null);
					return response;
				}

				return null;
			}
			catch (Exception e)
			{
				Logger.Warn(
					"TCP id={0} error while validating WebSocet request with version {1}: {2}.",
					this.m_FilteringContext.Id,
					version,
					e);
				throw;
			}
		}

		/// <summary>
		/// Only checks that the version and key headers are present and non-empty. Their values are
		/// used later, in NegotiateProtocolVersions and ComputeResponseKey.
		/// </summary>
		private bool ValidateWebSocketRequest(HttpRequest httpRequest)
		{
			var version = httpRequest.Headers.GetHeader("Sec-WebSocket-Version");
			if (string.IsNullOrEmpty(version))
			{
				Logger.Warn("TCP id={0} WebSocket request is not valid, Sec-WebSocket-Version is null or empty.", this.m_FilteringContext.Id);
				return false;
			}

			var clientKey = httpRequest.Headers.GetHeader("Sec-WebSocket-Key");
			if (string.IsNullOrEmpty(clientKey))
			{
				Logger.Warn("TCP id={0} WebSocket request is not valid, Sec-WebSocket-Key is null or empty.", this.m_FilteringContext.Id);
				return false;
			}

			return true;
		}

		private void StartReceiving(System.IO.Stream inputStream)
		{
			// Holds the data frames of the message in progress. Control frames such as Ping may
			// arrive between fragments and are handled without touching this list.
			List<WebSocketFrame> fragementedFrames = new List<WebSocketFrame>();

			// Receive WebSocket frames in the loop
			while (true)
			{
				try
				{
					WebSocketFrame textFrame = WebSocketFrameReader.ReadFrame(inputStream);
					if (textFrame == null)
					{
						// Connection finished
						Logger.Verbose("TCP id={0} WebSocket connection closed.", this.m_FilteringContext.Id);
						break;
					}

					// Opcodes outside the enum's named values match no case and are ignored.
					switch (textFrame.WebSocketOpCode)
					{
						case WebSocketOpCode.Cont:
						case WebSocketOpCode.Text:
						case WebSocketOpCode.Binary:
							// Fragmentation: accumulate all until last one is reached
							fragementedFrames.Add(textFrame);

							if (textFrame.IsFinFrame)
							{
								this.ProcessFinFrame(fragementedFrames);
							}

							break;
						case WebSocketOpCode.Close:
							Logger.Verbose("TCP id={0} WebSocket connection closed by operation code.", this.m_FilteringContext.Id);
							return;
						case WebSocketOpCode.Ping:
							this.ProcessPingFrame(textFrame.DecodedPayload);
							break;
						case WebSocketOpCode.Pong:
							Console.WriteLine("pong");
							break;
					}
				}
				catch (ObjectDisposedException)
				{
					Logger.Verbose("TCP id={0} WebSocket connection disposed.", this.m_FilteringContext.Id);
					break;
				}
				catch (Exception ex)
				{
					// Any other failure drops the partially assembled message, and the loop
					// continues with the next read.
					Logger.Warn(
						"TCP id={0} error while receiving web socket frame: {1}.",
						this.m_FilteringContext.Id,
						ex);
					fragementedFrames.Clear();
				}
			}
		}

		private void ProcessFinFrame(List<WebSocketFrame> frames)
		{
			// The first fragment carries the message opcode and later ones are Cont, so it alone
			// decides text or binary handling. For example, Text (3 bytes) followed by Cont (5
			// bytes, FIN) becomes one 8-byte text message.
			var firstFrame = frames.First();

			var opCode = firstFrame.WebSocketOpCode;

			var concatenatedData = WebSocketUtils.ConcatenatePayloadsData(frames);

			if (opCode == WebSocketOpCode.Text)
			{
				this.ProcessTextFinFrame(concatenatedData);
			}
			else
			{
				this.ProcessBinaryFinFrame(concatenatedData);
			}

			// Clearing the list lets the next message start empty.
			frames.Clear();
		}



		/// <summary>
		/// Echoes the ping payload unchanged in a single final Pong frame.
		/// </summary>
		private void ProcessPingFrame(byte[] payload)
		{
			// Simple pong back
			WebSocketFrameWriter.Write(this.m_OutputStream, payload, WebSocketOpCode.Pong, true);
		}

		private void ProcessTextFinFrame(byte[] payload)
		{
			var text = Encoding.UTF8.GetString(payload);

			// Without a callback, the decoded text is discarded and nothing is sent.
			if (this.m_TextMessageReceivedCallback == null)
			{
				return;
			}

			// ReSharper disable once PossibleNullReferenceException
			var response = this.m_TextMessageReceivedCallback.Invoke(text, this.m_FilteringContext);
			if (response != null)
			{
				WebSocketFrameWriter.SendText(this.m_OutputStream, response);
			}
		}

		private void ProcessBinaryFinFrame(byte[] payload)
		{
		}
	}
}
