/*
 * Holds one parsed WebSocket frame: header flags, opcode, declared length and unmasked payload
 * bytes.
 */
namespace Sollenix.Filter.WebSocket
{
	public class WebSocketFrame
	{
		public bool IsFinFrame { get; set; }

		public bool NeedToDecode { get; set; }

		public ulong PayloadLength { get; set; }

		public WebSocketOpCode WebSocketOpCode { get; set; }

		public byte[] DecodedPayload { get; set; }
	}
}
