using System;
using System.IO;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Windows;
using SolleNix.Utils.Windows;

namespace Sollenix.Commons.App
{
    /// <summary>
    /// Single instance application helper class
    /// </summary>
    public static class SingleInstanceApp
    {
        /// <summary>
        /// Mutex name
        /// </summary>
        private static string m_MutexId;

        /// <summary>
        /// Message identifier for "Application already run"
        /// </summary>
        private const string ALREADY_RUN_MESSAGE = "ARUN";

        /// <summary>
        /// Message identifier for "Application is closing".
        /// </summary>
        private const string APPLICATION_CLOSE_MESSAGE = "CLOSE";

        /// <summary>
        /// Application mutex
        /// </summary>
        private static Mutex m_Mutex;
        private static bool m_HasHandle;

        /// <summary>
        /// Mutex release state flag
        /// </summary>
        private static bool m_Released;

        /// <summary>
        /// Pipe server for interprocess communications. 
        /// </summary>
        private static NamedPipeServerStream m_PipeServer;

        /// <summary>
        /// Event occurring when another instance of the application is started
        /// </summary>
        public static event EventHandler<EventArgs> OtherApplicationStarted;

        /// <summary>
        /// Raises the OtherApplicationStarted event
        /// </summary>
        private static void InvokeOtherApplicationStarted()
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot leave it null. The pipe server is passed as sender.
            EventHandler< EventArgs > handler = OtherApplicationStarted;
            if (handler != null)
            {
                handler(m_PipeServer, new EventArgs());
            }
        }

        /// <summary>
        /// Event occurring when CLOSE command is received through the pipe
        /// </summary>
        public static event EventHandler<EventArgs> CloseCommandReceived;

        /// <summary>
        /// Raises the CloseCommandReceived event
        /// </summary>
        private static void InvokeCloseCommandReceived()
        {
            EventHandler<EventArgs> handler = CloseCommandReceived;
            if (handler != null)
            {
                handler(m_PipeServer, new EventArgs());
            }
        }

        /// <summary>
        /// Application instance acquire method
        /// </summary>
        /// <param name="mutexId">Mutex name</param>
        /// <returns>True if acquire is success, otherwise false</returns>
        public static bool Acquire(string mutexId)
        {
            // Only one Acquire per process. Release disposes the mutex but never clears m_Mutex,
            // so a later call still throws.
            if (m_Mutex != null)
            {
                throw new InvalidOperationException("Mutex is already exist!");
            }

            m_MutexId = mutexId;
            m_Mutex = new Mutex(false, mutexId);

            // Grants full control to everyone, so instances running under other accounts can open
            // and wait on the same named mutex.
            SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            MutexAccessRule rule = new MutexAccessRule(sid, MutexRights.FullControl, AccessControlType.Allow);

            MutexSecurity mutexsecurity = new MutexSecurity();
            mutexsecurity.AddAccessRule(rule);
            m_Mutex.SetAccessControl(mutexsecurity);

            try
            {
                // A zero timeout tests ownership without blocking. The first instance gets true
                // and hosts the pipe; later ones get false.
                m_HasHandle = m_Mutex.WaitOne(TimeSpan.Zero, false);

                if (m_HasHandle)
                {
                    try
                    {
                        // A failure here is only logged. The instance still owns the mutex and
                        // returns true, but it receives no signals from later instances.
                        m_PipeServer = CommunicationUtils.OpenPipeServer(m_MutexId + "_Pipe", PipeConnected, 100);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Cannot create a pipe server: {0}", ex);
                    }
                    return true;
                }

                // A non-owner tells the owner it was started, then returns false.
                SendMessageToAnotherApp();
            }
            catch (AbandonedMutexException ex)
            {
                // Thrown when the previous owner ended without releasing the mutex; this is
                // treated as a failed acquire.
                Logger.Error("Mutex was abandoned: {0}", ex);
            }

            return false;
        }

        /// <summary>
        /// Handles connection to the pipe server. Pipe server is used for interprocess communication.
        /// </summary>
        private static void PipeConnected(IAsyncResult asyncResult)
        {
            try
            {
                // Runs on a thread-pool thread, so both events are raised there. Once Release
                // disposes the pipe this throws ObjectDisposedException, which is ignored
                // silently.
                m_PipeServer.EndWaitForConnection(asyncResult);

                // Reads until the client closes its end, so each connection carries one message.
                // Disconnect then frees the server for the next client.
                byte[] reqBuf = IoUtils.ReadToEnd(m_PipeServer, -1);
                m_PipeServer.Disconnect();

                string message = Encoding.UTF8.GetString(reqBuf);

                switch (message)
                {
                    case ALREADY_RUN_MESSAGE:
                        InvokeOtherApplicationStarted();
                        // The server only listens again after ARUN. After CLOSE or an unknown
                        // message, no further connections are accepted.
                        m_PipeServer.BeginWaitForConnection(PipeConnected, null);
                        break;
                    case APPLICATION_CLOSE_MESSAGE:
                        InvokeCloseCommandReceived();
                        break;
                }
            }
            catch (ThreadAbortException) {}
            catch (ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                Logger.Error("Error accepting connection: {0}", ex);
            }
        }

        /// <summary>
        /// Sends message to the pipe as interprocess communication if another app is already running
        /// </summary>
        private static void SendMessageToAnotherApp()
        {
            try
            {
                string pipeName = m_MutexId + "_Pipe";
                // The pipe name must match the one the owner opened in Acquire.
                CommunicationUtils.SendMessage(pipeName, ALREADY_RUN_MESSAGE, 1000);
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot send message to another app: {0}", ex);
            }
        }
        
        /// <summary>
        /// Releases instance mutex
        /// </summary>
        public static void Release()
        {
            // After a successful release, later calls do nothing. If disposal throws, m_Released
            // stays false and the next call tries again.
            if (!m_Released)
            {
                try
                {
                    if (m_Mutex != null && m_HasHandle)
                    {
                        // ReleaseMutex only runs when this instance owns the mutex, since
                        // releasing an unowned mutex throws. It must also run on the thread that
                        // acquired it.
                        m_Mutex.ReleaseMutex();
                    }
                    if (m_Mutex != null)
                    {
                        m_Mutex.Dispose();
                    }
                    if (m_PipeServer != null)
                    {
                        m_PipeServer.Dispose();
                    }

                    m_Released = true;
                }
                catch (Exception ex)
                {
                    Logger.Error("Cannot release mutex: {0}", ex);
                }
            }
        }
    }
}
