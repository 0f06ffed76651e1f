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
            // Need to let every account connect to and use the pipe, otherwise NT Service can't create it.
            PipeSecurity pipeSecurity;
            using (var seedPipe = new NamedPipeServerStream("seedPipe", PipeDirection.In, maxNumberOfServiceInstance, PipeTransmissionMode.Byte, PipeOptions.None, 256, 256))
            {
                pipeSecurity = seedPipe.GetAccessControl();
            }
            pipeSecurity.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), PipeAccessRights.ReadWrite | PipeAccessRights.Synchronize, AccessControlType.Allow));

            NamedPipeServerStream serverPipe = new NamedPipeServerStream(address, PipeDirection.In, maxNumberOfServiceInstance, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 256, 256, pipeSecurity);
            serverPipe.BeginWaitForConnection(callback, serverPipe);

            return serverPipe;
        }

        /// <summary>
        /// Sends message.
        /// </summary>
        /// <param name="address">Pipe address.</param>
        /// <param name="message">Message.</param>
        /// <param name="timeout">Timeout.</param>
        public static void SendMessage(string address, string message, int timeout = 1000)
        {
            using (var pipeClient = new NamedPipeClientStream(".", address, PipeDirection.Out))
            {
                pipeClient.Connect(timeout);
                pipeClient.Write(message, Encoding.UTF8);
            }
        }

        /// <summary>
        /// Creates mutex.
        /// </summary>
        /// <param name="mutexId">Mutex Id.</param>
        /// <returns>Mutex.</returns>
        public static Mutex CreateMutex(string mutexId)
        {
            var mutex = new Mutex(false, mutexId);

            // Need to set maximum possible permission on the mutex, otherwise NT Service can't create it.
            var accessRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
            var securitySettings = new MutexSecurity();
            securitySettings.AddAccessRule(accessRule);
            mutex.SetAccessControl(securitySettings);

            return mutex;
        }
    }
}
