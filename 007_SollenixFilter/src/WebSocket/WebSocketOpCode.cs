namespace Sollenix.Filter.WebSocket
{
	/// <summary>
	/// Operation code
	/// </summary>
	public enum WebSocketOpCode : byte
	{
		/// <summary>
		/// Continuation frame
		/// </summary>
		Cont = 0,

		/// <summary>
		/// Text frame
		/// </summary>
		Text = 1,

		/// <summary>
		/// Binary frame
		/// </summary>
		Binary = 2,

		/// <summary>
		/// Close frame
		/// </summary>
		Close = 8,

		/// <summary>
		/// Ping frame
		/// </summary>
		Ping = 9,

		/// <summary>
		/// Pong frame
		/// </summary>
		Pong = 10,
	}
}
