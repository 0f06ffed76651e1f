/*
 * Queues service messages for one connected client and signals that client through named IPC
 * objects opened by its id. The constructor opens an existing mutex and wait handle built from
 * name templates. Publish adds a message and sets the wait handle. Poll hands over everything
 * queued so far and starts a new queue. A shared lock keeps Publish and Poll consistent when they
 * run on different threads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Ipc.Events;
using Sollenix.Ipc.Contract;
using ClientIdentity = SolleNix.Utils.Ipc.ClientIdentity;

namespace Sollenix.Service.Communication
{
    /// <summary>
    /// Used by the service
    /// </summary>
    public class ApiClient : IDisposable
    {
        private readonly string clientId;
        /// <summary>
        /// Guards the message list; Publish and Poll both take it, so a swap in Poll never
        /// interleaves with an add.
        /// </summary>
        private readonly object syncObj = new object();
        private readonly Mutex clientMutex;
        private readonly EventWaitHandle clientMessageExchangeWaitHandle;
        /// <summary>
        /// Not readonly because Poll replaces the whole list instead of clearing it.
        /// </summary>
        private List<ServiceMessage> messages;
        private readonly ClientIdentity clientIdentity;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <exception cref="AbandonedMutexException"></exception>
        public ApiClient(string clientId, ClientIdentity clientIdentity)
        {
            this.clientId = clientId;
            this.clientIdentity = clientIdentity;
            clientMutex = IpcUtils.OpenExistingClientMutex(clientId, IpcServiceConstants.ClientMutexNameTemplate);

            clientMessageExchangeWaitHandle = IpcUtils.OpenExistingServiceMessageExchangeWaitHandle(clientId, IpcServiceConstants.ClientMessageExchangeWaitHandleNameTemplate);

            messages = new List<ServiceMessage>();
        }

        /// <summary>
        /// Client identification that's passed by Service to WCF to receive messages
        /// </summary>
        public ClientIdentity ClientIdentity => clientIdentity;

        /// <summary>
        /// UUID assigned to all Apps and Applications when the service is activated
        /// </summary>
        public string ClientId => clientId;

        /// <summary>
        /// Publishes message to client
        /// </summary>
        /// <param name="message"></param>
        public void Publish(ServiceMessage message)
        {
            lock (syncObj)
            {
                var released = false;
                try
                {
                    // A zero timeout tests the mutex without blocking, and the message is queued
                    // only when the mutex can't be taken immediately. An abandoned mutex surfaces
                    // here as AbandonedMutexException.
                    released = clientMutex.WaitOne(0);
                    if (!released)
                    {
                        messages.Add(message);
                    }
                    // The handle is set whether or not a message was queued, so the client wakes
                    // and polls either way.
                    clientMessageExchangeWaitHandle.Set();
                }
                catch (AbandonedMutexException)
                {
                    // Rethrown with a resource message; the original exception is not attached as
                    // inner exception.
                    throw new AbandonedMutexException(Resources.SERVICE_MESSAGE_SEND_ERROR);
                }
                finally
                {
                    // Error handling
                    if (released)
                    {
                        throw new AbandonedMutexException(Resources.ERR_SERVICE_API_CLIENT_SEND_MESSAGE_FAILED);
                    }
                }
            }
        }

        /// <summary>
        /// Polls messages from the client
        /// </summary>
        /// <returns></returns>
        public List<ServiceMessage> Poll()
        {
            lock (syncObj)
            {
                // Swapping lists gives the caller everything queued so far, or an empty list when
                // nothing was queued. Later Publish calls then add to the new list and never
                // change the one returned.
                var result = messages;
                messages = new List<ServiceMessage>();
                return result;
            }
        }
        
        /// <summary>
        /// Implemented for stopping all clients
        /// </summary>
        public void Dispose()
        {
            Resources.SERVICE_API_CLIENT_DISPOSED.Info(ClientId);
            clientMutex.Dispose();
            // The handle is set before it is disposed, so a client waiting on it is woken one last
            // time.
            clientMessageExchangeWaitHandle.Set();
            clientMessageExchangeWaitHandle.Dispose();
        }
    }
}
