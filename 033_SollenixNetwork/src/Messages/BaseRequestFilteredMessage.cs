namespace Sollenix.Network.Messages
{
	using Sollenix.Core;
	using Sollenix.Dns;

	using TinyMessenger;

	/// <summary>
	/// Base message that is published when request is filtered.
	/// </summary>
	public abstract class BaseRequestFilteredMessage : ITinyMessage
	{
		/// <summary>
		/// Gets sender of the message.
		/// </summary>
		public object Sender { get; protected set; }
	}
}
