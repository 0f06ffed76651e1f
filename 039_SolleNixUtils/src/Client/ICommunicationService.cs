/*
 * Contract for a client messaging service: clients connect and disconnect by id, fetch their
 * messages, publish or schedule messages, and look up identities and per-type client counts.
 */
using System.Collections.Generic;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Ipc.Events;

namespace SolleNix.Utils.Client
{
    public interface ICommunicationService
    {
        void Connect(string clientId, ClientIdentity clientIdentity);
        /// <summary>
        /// Both flags default to true, so Disconnect(id) alone passes true for each.
        /// </summary>
        void Disconnect(string clientId, bool isWantStopService = true, bool leaveServiceRunning = true);
        List<ServiceMessage> GetApplicationMessages(string clientId);
        void Publish(ServiceMessage message);
        void Schedule(ServiceMessage message);
        int GetConnectedClientsCount(string clientTypeName);
        ClientIdentity GetClientIdentity(string clientId);
        void Close();
    }
}
