/*
 * Tracks connected clients by id and delivers service messages to them. The client dictionary and
 * the queue of scheduled messages are both guarded by locking Clients; C# locks are reentrant, so
 * Publish, Disconnect and SendScheduledMessages can run while it is held. Connect and Disconnect
 * post connected and disconnected messages on the hub with the current client counts. A message
 * scheduled for a client type with no connected client waits in the queue until a client of that
 * type connects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.Base.Utils;
using TinyMessenger;

namespace Sollenix.Service.Communication
{
    public class CommunicationService : ICommunicationService
    {
        private readonly ITinyMessengerHub hub;

        /// <summary>
        /// Keyed by client id; it is also the lock object guarding both the clients and the
        /// scheduled queue.
        /// </summary>
        internal readonly Dictionary<string, ApiClient> Clients = new Dictionary<string, ApiClient>();

        /// <summary>
        /// Messages waiting for a client of their target type; Schedule fills the queue and
        /// SendScheduledMessages drains it on Connect.
        /// </summary>
        private readonly List<ServiceMessage> scheduledMessages = new List<ServiceMessage>();

        /// <summary>
        /// Creates new CommunicationService
        /// </summary>
        /// <param name="hub"></param>
        public CommunicationService(ITinyMessengerHub hub)
        {
            this.hub = hub;
        }

        /// <summary>
        /// Connects new client
        /// </summary>
        /// <param name="clientId"></param>
        /// <param name="clientIdentity"></param>
        public void Connect(string clientId, ClientIdentity clientIdentity)
        {
            if (clientId == null)
                throw new ArgumentNullException("clientId");

            lock (Clients)
            {
                Logger.Info("Connecting client with Id: {0}...", clientId);

                // set current client id to client identity
                clientIdentity.SetId(clientId);

                // The identity receives the id before this check, so a duplicate connect still
                // updates the passed identity but adds no client and posts no message.
                if (Clients.ContainsKey(clientId))
                {
                    Logger.Warn("Client {0} already connected", clientId);
                    return;
                }

                // init api client
                var apiClient = new ApiClient(clientId, clientIdentity);
                Clients.Add(clientId, apiClient);

                // Counts clients per identity type name, with the new client already included: two
                // clients of type X and one of type Y give {X: 2, Y: 1}.
                var clientsByTypes = Clients
                                                    .GroupBy(x => x.Value.ClientIdentity.TypeName)
                                                    .ToDictionary(g => g.Key, g => g.Count());
                hub.PublishAsync(new ClientConnectedMessage(this, Clients.Count, clientsByTypes, clientIdentity.TypeName));
                // Queued messages for the new client's type are sent while the lock is still held.
                SendScheduledMessages(clientIdentity.TypeName);

                Logger.Info("Client {0} connected", clientId);
            }
        }

        /// <summary>
        /// Disconnects client by Id
        /// </summary>
        /// <param name="clientId"></param>
        /// <param name="isStopFiltering"></param>
        /// <param name="leaveServiceRunning"></param>
        public void Disconnect(string clientId, bool isStopFiltering, bool leaveServiceRunning)
        {
            if (clientId == null)
                throw new ArgumentNullException("clientId");

            lock (Clients)
            {
                Logger.Info("Disconnecting client with Id: {0}...", clientId);

                // An unknown id is not treated as an error; unless leaveServiceRunning is set, a
                // disconnected message with the current count is still posted.
                if (!Clients.ContainsKey(clientId))
                {
                    Logger.Warn("Client {0} already disconnected", clientId);
                    if (!leaveServiceRunning)
                    {
                        Logger.Info("No UI clients, stopping service...");
                        PublishClientDisconnectedMessage(Clients.Count, isStopFiltering, leaveServiceRunning);
                    }

                    return;
                }

                var client = Clients[clientId];
                Clients.Remove(clientId);

                // dispose client api
                client.Dispose();

                // The count sent is taken after removal: with 2 clients, disconnecting one sends
                // 1.
                PublishClientDisconnectedMessage(Clients.Count, isStopFiltering, leaveServiceRunning);

                Logger.Info("Client {0} disconnected", client.ClientId);
            }
        }
        
        
        /// <summary>
        /// Returns the messages queued for the client
        /// </summary>
        public List<ServiceMessage> GetApplicationMessages(string clientId)
        {
            if (clientId == null)
                throw new ArgumentNullException("clientId");

            lock (Clients)
            {
                // An id that is not connected throws ArgumentException instead of returning an
                // empty list.
                if (!Clients.ContainsKey(clientId))
                    throw new ArgumentException("clientId = " + clientId + " is not connected!", "clientId");

                return Clients[clientId].Poll();
            }
        }

        public void Publish(ServiceMessage message)
        {
            var clientsToExclude = new List<string>();

            lock (Clients)
            {
                // The message goes to every connected client regardless of its
                // TargetClientTypeName.
                foreach (var client in Clients.Values)
                {
                    try
                    {
                        client.Publish(message);
                    }
                    catch (System.Threading.AbandonedMutexException)
                    {
                        // An abandoned mutex is taken to mean the client is gone; other errors are
                        // only logged and the client stays registered.
                        Logger.Info("Client {0} is unavailable. Unregistering this client", client.ClientId);
                        clientsToExclude.Add(client.ClientId);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Error occured on {0}: {1}", client.ClientId, ex);
                    }
                }

                // Disconnecting waits until the enumeration ends because Disconnect removes
                // entries from Clients; true, true requests stopping filtering while leaving the
                // service running.
                foreach (var clientToDisconnect in clientsToExclude)
                {
                    Disconnect(clientToDisconnect, true, true);
                }
            }
        }

        public void Schedule(ServiceMessage message)
        {
            lock (Clients)
            {
                // A null or empty target type counts all clients, so such a message is published
                // at once when any client is connected and queued only when none is.
                var clientsCount = GetConnectedClientsCount(message.TargetClientTypeName);
                if (clientsCount > 0)
                {
                    Publish(message);
                    return;
                }
                scheduledMessages.Add(message);
            }
        }

        private void SendScheduledMessages(string targetClientTypeName)
        {
            var toRemove = new List<ServiceMessage>();
            // Sent messages are collected and removed in finally, so those already published leave
            // the queue even if a later Publish throws, and the list is not changed during its own
            // foreach.
            try
            {
                foreach (var message in scheduledMessages)
                {
                    if (StringUtils.Equals(message.TargetClientTypeName, targetClientTypeName))
                    {
                        toRemove.Add(message);
                        Publish(message);
                    }
                }
            }
            finally
            {
                foreach (var message in toRemove)
                {
                    scheduledMessages.Remove(message);
                }
            }
        }

        public int GetConnectedClientsCount(string clientTypeName)
        {
            lock (Clients)
            {
                return string.IsNullOrEmpty(clientTypeName)
                           ? Clients.Count
                           : Clients.Count(client => StringUtils.Equals(client.Value.ClientIdentity.TypeName, clientTypeName));
            }
        }

        /// <summary>
        /// Returns client identity by clientId or null if client is not exist
        /// </summary>
        /// <param name="clientId"></param>
        public ClientIdentity GetClientIdentity(string clientId)
        {
            lock (Clients)
            {
                ApiClient client;
                // A null clientId makes TryGetValue throw ArgumentNullException.
                if (!Clients.TryGetValue(clientId, out client))
                    return null;

                return client.ClientIdentity;
            }
        }

        /// <summary>
        /// Disconnects all clients
        /// </summary>
        public void Close()
        {
            lock (Clients)
            {
                // Keys are copied with ToList because each Disconnect removes an entry from the
                // dictionary being walked.
                foreach (var client in Clients.Keys.ToList())
                {
                    Disconnect(client, true, true);
                }
            }
        }

        /// <summary>
        /// Returns list of all connected clients
        /// </summary>
        /// <returns></returns>
        public List<ClientIdentity> GetConnectedClientIds()
        {
            lock (Clients)
            {
                return Clients.Values.Select(x => x.ClientIdentity).ToList();
            }
        }

        private void PublishClientDisconnectedMessage(int count, bool isStopFiltering, bool leaveServiceRunning)
        {
            hub.PublishAsync(new ClientDisconnectedMessage(this, count, isStopFiltering, leaveServiceRunning));
        }
    }
}
