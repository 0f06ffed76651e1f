namespace SolleNix.Utils.Windows
{
    using System;
    using System.IO;
    using System.IO.Pipes;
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
            // Always returns null, so callers must handle a missing server stream.
            return null;
        }

        /// <summary>
        /// Initializes new <see cref="StreamWriter"/> with <see cref="NamedPipeClientStream"/> as its base stream and writes message in pipe.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendMessage(string address, string message, int timeout = 1000)
        {
        }

        /// <summary>
        /// Creates specified mutex if it's not created yet
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Mutex CreateMutex(string mutexId)
        {
            // Always returns null, so no mutex is created or held, and callers must not assume
            // ownership.
            return null;
        }
    }
}
