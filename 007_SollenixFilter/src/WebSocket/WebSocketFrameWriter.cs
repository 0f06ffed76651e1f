/*
 * Serializes a single frame into a buffer and writes it to the stream in one call. Payloads are
 * written unmasked, and both helpers set the FIN bit.
 */
namespace Sollenix.Filter.WebSocket
{
	using System.IO;
	using System.Text;

	using Sollenix.Commons.IO;

	public static class WebSocketFrameWriter
	{
		public static void SendText(Stream stream, string text)
		{
			var data = Encoding.UTF8.GetBytes(text);
			Write(stream, data, WebSocketOpCode.Text, true);
		}

		public static void SendPing(Stream stream)
		{
			Write(stream, new byte[] { }, WebSocketOpCode.Ping, true);
		}

		public static void Write(Stream stream, byte[] payload, WebSocketOpCode opCode, bool isFinFrame)
		{
			using (var memoryStream = new MemoryStream())
			{
				byte byte1 = isFinFrame ? (byte)128 : (byte)0;
				byte1 |= (byte)opCode;
				memoryStream.WriteByte(byte1);

				// The length encoding mirrors the reader. Under 126 fits in the second byte; up to
				// 65535 uses marker 126 plus two big-endian bytes (for example, 300 gives 126, 01
				// 2C); anything larger uses 127 plus eight bytes.
				if (payload.Length < 126)
				{
					var byte2 = (byte)payload.Length;
					memoryStream.WriteByte(byte2);
				}
				else if (payload.Length <= ushort.MaxValue)
				{
					byte byte2 = 126;
					memoryStream.WriteByte(byte2);

					IoUtils.WriteUShort(memoryStream, (ushort)payload.Length, isLittleEndian: false);
				}
				else
				{
					byte byte2 = 127;
					memoryStream.WriteByte(byte2);

					IoUtils.WriteULong(memoryStream, (ulong)payload.Length, isLittleEndian: false);
				}

				memoryStream.Write(payload, 0, payload.Length);
				var data = memoryStream.ToArray();
				stream.Write(data, 0, data.Length);
			}
		}
	}
}
