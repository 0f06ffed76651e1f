/*
 * Contract for the client connection registry and message delivery: clients connect and disconnect
 * by id with an identity, and service messages are published, scheduled or read back per client.
 */
#region

using System.Collections.Generic;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Events;

#endregion

namespace Sollenix.Service.Communication
{    
    public interface ICommunicationService
    {        
        void Connect(string clientId, ClientIdentity clientIdentity);

        /// <summary>
        /// Both optional flags default to true.
        /// </summary>
        void Disconnect(string clientId, bool isWantStopFiltering = true, bool leaveServiceRunning = true);

        List<ServiceMessage> GetApplicationMessages(string clientId);

        void Publish(ServiceMessage message);
        void Schedule(ServiceMessage message);

        int GetConnectedClientsCount(string clientTypeName);

        ClientIdentity GetClientIdentity(string clientId);
        
        void Close();

        List<ClientIdentity> GetConnectedClientIds();
    }
}
