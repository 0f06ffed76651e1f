namespace Sollenix.Http.Server
{
    /// <summary>
    /// Handler signature for ConnectionCreated event
    /// </summary>
    public delegate void ConnectionCreatedHandler(ServerConnection serverConnection);

    /// <summary>
    /// Interface for subscribe to ConnectionCreated event
    /// </summary>
    public interface IConnector
    {
        /// <summary>
        /// Open connector
        /// </summary>
        void Open();

        /// <summary>
        /// Close connector
        /// </summary>
        void Close();

        /// <summary>
        /// Fires when connection created
        /// </summary>
        event ConnectionCreatedHandler ConnectionCreated;
    }
}
