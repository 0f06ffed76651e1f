using TinyMessenger;

namespace Sollenix.Service.Communication
{
    /// <summary>
    /// Client disconnected message, which is sent to notify UI of disconnected client.
    /// </summary>
    public class ClientDisconnectedMessage : CommunicationMessage
    {
        /// <summary>
        /// Gets bool flag whether service should notify UI of protection to be stopped.
        /// </summary>
        public bool IsDisconnectWithStopFiltering { get; }

        /// <summary>
        /// Gets bool flag whether service should be left running.
        /// </summary>
        public bool LeaveServiceRunning { get; }

        /// <summary>
        /// Gets connected clients count.
        /// </summary>
        public int ConnectedClientsCount { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="connectedClientsCount">Connected clients count.</param>
        /// <param name="isDisconnectWithStopFiltering">True if client sent by ClientDisconnectedWithStopFiltering IPC
        /// message, false if client sent by ClientDisconnecting IPC message.</param>
        /// <param name="leaveServiceRunning">True if client request to leave service running, otherwise - false.</param>
        public ClientDisconnectedMessage(object sender, int connectedClientsCount, bool isDisconnectWithStopFiltering, bool leaveServiceRunning)
        {
            // The flags come straight from the disconnect request. Both are stored as given, with
            // no check between them.
            Sender = sender;
            // The count is passed in by the sender as given.
            ConnectedClientsCount = connectedClientsCount;
            IsDisconnectWithStopFiltering = isDisconnectWithStopFiltering;
            LeaveServiceRunning = leaveServiceRunning;
        }
    }
}
