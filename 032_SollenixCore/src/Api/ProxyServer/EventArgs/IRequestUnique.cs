namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    /// <summary>
    /// Interface indicates that there are ids which can identify request or connection
    /// </summary>
    public interface IRequestUnique
    {
        /// <summary>
        /// SessionId
        /// </summary>
        ulong SessionId { get; set; }

        /// <summary>
        /// RequestId
        /// </summary>
        ulong RequestId { get; set; }
    }
}
