using System.Collections.Generic;
using SolleNix.Utils.Base.Utils;
using Sollenix.Ipc.Client;
using TinyMessenger;

namespace Sollenix.Service.Communication
{
    /// <summary>
    /// Client connected message, which is sent to notify UI of new connected client.
    /// </summary>
    public class ClientConnectedMessage : CommunicationMessage
    {
        private readonly string uiClientTypeName;

        /// <summary>
        /// Gets connected clients count.
        /// </summary>
        public int ConnectedClientsCount { get; }

        /// <summary>
        /// Gets connected clients count by client types.
        /// </summary>
        public Dictionary<string, int> ConnectedClientByTypesCount { get; }

        /// <summary>
        /// Gets full name of UI type connected client type name.
        /// </summary>
        public string CurrentTypeName { get; }
        /// <summary>
        /// The counts dictionary is stored by reference, not copied.
        /// </summary>
        public ClientConnectedMessage(object sender, int connectedClientsCount, Dictionary<string, int> clientTypesCount, string currentTypeName)
        {
            Sender = sender;
            ConnectedClientsCount = connectedClientsCount;
            ConnectedClientByTypesCount = clientTypesCount;
            CurrentTypeName = currentTypeName;
            // The full name of UiApplicationApiClient is stored so the sending client can be
            // identified as the UI client.
            uiClientTypeName = typeof(UiApplicationApiClient).FullName;
        }

        public bool IsUserInterfaceClient()
        {
            // The comparison ignores case, and a null CurrentTypeName never matches.
            return uiClientTypeName != null && StringUtils.EqualsIgnoreCase(uiClientTypeName, CurrentTypeName);
        }
    }
}
