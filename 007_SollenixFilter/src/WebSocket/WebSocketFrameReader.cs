/*
 * Reads one WebSocket frame at a time from a stream. ReadFrame parses the two header bytes and any
 * extended length, then reads the payload, unmasking it when the mask bit is set. It returns null
 * when no header bytes arrive, and callers treat that as the end of the connection.
 */
namespace Sollenix.Filter.WebSocket
{
	using System;
	using System.IO;

	using Sollenix.Commons.IO;

	public static class WebSocketFrameReader
	{
		public static WebSocketFrame ReadFrame(Stream stream)
		{
			var frame = ParseFrameHeader(stream);
			if (frame == null)
			{
				return null;
			}

			frame.DecodedPayload = ReadPayloadData(stream, frame);

			return frame;
		}

		private static WebSocketFrame ParseFrameHeader(Stream stream)
		{
			var clientFrameheader = new byte[2];
			
			var len = IoUtils.Read(stream, clientFrameheader, 0, clientFrameheader.Length);
			// Reading zero bytes means the peer closed the stream, and the null result tells
			// ReadFrame and its callers to stop.
			if (len <= 0)
			{
				return null;
			}

			var frame = new WebSocketFrame
				{
					IsFinFrame = (clientFrameheader[0] & FIN_BIT_FLAG) == FIN_BIT_FLAG,
					WebSocketOpCode = (WebSocketOpCode)(byte)(clientFrameheader[0] & OP_CODE_FLAG),
					NeedToDecode = (clientFrameheader[1] & MASK_FLAG) == MASK_FLAG,
					PayloadLength = ReadLength(clientFrameheader[1], stream),
				};
			
			return frame;
		}

		private static byte[] ReadPayloadData(Stream stream, WebSocketFrame webSocketFrame)
		{
			byte[] bytes;

			if (webSocketFrame.NeedToDecode)
			{
				bytes = DecodePayload(stream, webSocketFrame.PayloadLength);
			}
			else
			{
				bytes = ReadBytes(stream, webSocketFrame.PayloadLength);
			}

			return bytes;
		}

		private static byte[] ReadBytes(Stream stream, ulong length)
		{
			if (length > int.MaxValue)
			{
				throw new InvalidDataException(string.Format("WebSocket payload length {0} is not supported.", length));
			}

			using (var memoryStream = new MemoryStream())
			{
				// Reads in chunks of at most 8192 bytes; for a length of 20000 that is 8192, 8192,
				// then 3616. If the stream yields nothing before the length is reached, the loop
				// stops and the array holds only what arrived.
				var buffer = new byte[Math.Min((int)length, READ_CHUNK_SIZE)];
				var remaining = length;
				while (remaining > 0)
				{
					var count = IoUtils.Read(stream, buffer, 0, (int)Math.Min(remaining, (ulong)buffer.Length));
					if (count <= 0)
					{
						break;
					}

					memoryStream.Write(buffer, 0, count);
					remaining -= (ulong)count;
				}

				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// The 4-byte mask comes before the payload, and payload byte i is XORed with mask[i % 4],
		/// so byte 5 uses mask byte 1.
		/// </summary>
		private static byte[] DecodePayload(Stream stream, ulong len)
		{
			byte[] bMask = new byte[4];
			IoUtils.Read(stream, bMask, 0, 4);

			var encoded = ReadBytes(stream, len);

			var bytes = new byte[encoded.Length];

			for (int i = 0; i < encoded.Length; i++)
			{
				bytes[i] = (byte)(encoded[i] ^ bMask[i % 4]);
			}

			return bytes;
		}

		private static ulong ReadLength(byte headerSecondByte, Stream stream)
		{
			// The low 7 bits hold the length: 126 means a big-endian 16-bit length follows, and
			// 127 means a 64-bit one. For example, second byte 0xFE gives mask set and 126, and
			// the following bytes 01 00 then give 256.
			ulong len = (ulong)(headerSecondByte & PAYLOAD_LEN_FLAG);
			if (len == 126)
			{
				len = IoUtils.ReadUShort(stream, isLittleEndian: false);
			}
			else if (len == 127)
			{
				len = IoUtils.ReadULong(stream, isLittleEndian: false);
			}

			return len;
		}

		private const int READ_CHUNK_SIZE = 8192;

		private static byte PAYLOAD_LEN_FLAG = 127;

		private static byte FIN_BIT_FLAG = 128;

		private static byte OP_CODE_FLAG = 15;

		private static byte MASK_FLAG = 128;
	}
}
