#nullable disable warnings

namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    /// <summary>
    /// Base of RequestProcessedEventArgs that holds the session and request IDs exposed through
    /// IRequestUnique.
    /// </summary>
    public class RequestUnique : IRequestUnique
    {
        /// <summary>
        /// The ID of the session
        /// </summary>
        public ulong SessionId { get; set; }

        /// <summary>
        /// The ID of the request 
        /// </summary>
        public ulong RequestId { get; set; }
    }
}
