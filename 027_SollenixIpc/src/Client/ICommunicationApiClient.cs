namespace Sollenix.Ipc.Client
{
    /// <summary>
    /// Represents the client side of the communication with the filtering service
    /// </summary>
    public interface ICommunicationApiClient
    {
        /// <summary>
        /// Gets the client id.
        /// </summary>
        string ClientId { get; }

        /// <summary>
        /// Connects to the filtering service.
        /// </summary>
        void Connect();

        /// <summary>
        /// Disconnects from the filtering service.
        /// </summary>
        /// <param name="isWantStopFiltering">
        /// if set to <c>true</c> [is want stop filtering].
        /// </param>
        /// <param name="leaveServiceRunning">
        /// if set to <c>true</c> [leave service running].
        /// </param>
        void Disconnect(bool isWantStopFiltering = true, bool leaveServiceRunning = true);

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        bool IsConnected { get; }
    }
}
