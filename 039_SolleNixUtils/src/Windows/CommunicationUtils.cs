namespace SolleNix.Utils.Windows
{
    using System;
    using System.IO;
    using System.IO.Pipes;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Text;
    using System.Threading;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Provides methods to setup communication between processes
    /// </summary>
    public abstract class CommunicationUtils
    {
        /// <summary>
        /// Makes NamedPipeServerStream and wait connections
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static NamedPipeServerStream OpenPipeServer(string address, AsyncCallback callback, int maxNumberOfServiceInstance = 100)
        {
            // Need to let every account connect to and use the pipe, otherwise NT Service can't create it.
            PipeSecurity pipeSecurity;
            using (var seedPipe = new NamedPipeServerStream("seedPipe", PipeDirection.In, maxNumberOfServiceInstance, PipeTransmissionMode.Byte, PipeOptions.None, 256, 256))
            {
                pipeSecurity = seedPipe.GetAccessControl();
            }
            pipeSecurity.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), PipeAccessRights.ReadWrite | PipeAccessRights.Synchronize, AccessControlType.Allow));

            var serverPipe = new NamedPipeServerStream(address, PipeDirection.In, maxNumberOfServiceInstance, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 256, 256, pipeSecurity);
            serverPipe.BeginWaitForConnection(callback, serverPipe);

            return serverPipe;
        }

        /// <summary>
        /// Initializes new <see cref="StreamWriter"/> with <see cref="NamedPipeClientStream"/> as its base stream and writes message in pipe.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendMessage(string address, string message, int timeout = 1000)
        {
            using (var pipeClient = new NamedPipeClientStream(".", address, PipeDirection.Out))
            {
                pipeClient.Connect(timeout);
                var bytes = Encoding.UTF8.GetBytes(message);
                pipeClient.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Creates specified mutex if it's not created yet
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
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
