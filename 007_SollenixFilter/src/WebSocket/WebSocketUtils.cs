/*
 * Helpers for the WebSocket handshake accept key and for joining fragment payloads into one
 * message.
 */
namespace Sollenix.Filter.WebSocket
{
	using System;
	using System.Collections.Generic;
	using System.Security.Cryptography;
	using System.Text;

	public static class WebSocketUtils
	{
		private const string WEB_SOCKET_GUID = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";

		/// <summary>
		/// Appends the fixed handshake GUID to the client key, hashes the UTF-8 bytes with SHA-1
		/// and returns the 20-byte hash as base64 (28 characters).
		/// </summary>
		public static string ComputeResponseKey(string clientKeyEncoded)
		{
			var builder = new StringBuilder(clientKeyEncoded, 64);
			builder.Append(WEB_SOCKET_GUID);
			var task1Bytes = Encoding.UTF8.GetBytes(builder.ToString());

			// hash sum
			var provider = new SHA1CryptoServiceProvider();
			var task1hash = provider.ComputeHash(task1Bytes);
			var serverKey = Convert.ToBase64String(task1hash);

			return serverKey;
		}

		public static byte[] ConcatenatePayloadsData(List<WebSocketFrame> frames)
		{
			// Calculate summary payload length
			long fullLength = 0;
			for (int i = 0; i < frames.Count; i++)
			{
				fullLength += frames[i].DecodedPayload.Length;
			}

			// Sizes the result from the summed lengths, then copies each payload at the running
			// offset, in list order.
			byte[] concatenatedData = new byte[fullLength];

			int destinationOffset = 0;

			foreach (var frame in frames)
			{
				Buffer.BlockCopy(frame.DecodedPayload, 0, concatenatedData, destinationOffset, frame.DecodedPayload.Length);
				destinationOffset += frame.DecodedPayload.Length;
			}

			return concatenatedData;
		}
	}
}
