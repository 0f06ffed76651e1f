using System;
using System.IO;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;

namespace Sollenix.Burn.Commons
{
    public static class CommunicationUtils
    {
        /// <summary>
        /// Opens pipe server.
        /// </summary>
        /// <param name="address">Pipe address.</param>
        /// <param name="callback">Callback.</param>
        /// <param name="maxNumberOfServiceInstance">Maximum number of service instances.</param>
        /// <returns>Server pipe.</returns>
        public static NamedPipeServerStream OpenPipeServer(string address, AsyncCallback callback, int maxNumberOfServiceInstance = 100)
        {
            return SolleNix.Utils.Windows.CommunicationUtils.OpenPipeServer(address, callback, maxNumberOfServiceInstance);
        }

        /// <summary>
        /// Sends message.
        /// </summary>
        /// <param name="address">Pipe address.</param>
        /// <param name="message">Message.</param>
        /// <param name="timeout">Timeout.</param>
        public static void SendMessage(string address, string message, int timeout = 1000)
        {
            SolleNix.Utils.Windows.CommunicationUtils.SendMessage(address, message, timeout);
        }

        /// <summary>
        /// Creates mutex.
        /// </summary>
        /// <param name="mutexId">Mutex Id.</param>
        /// <returns>Mutex.</returns>
        public static Mutex CreateMutex(string mutexId)
        {
            return SolleNix.Utils.Windows.CommunicationUtils.CreateMutex(mutexId);
        }
    }
}
