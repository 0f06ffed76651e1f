/*
 * Forwards a custom URI protocol message to the running agent over a named pipe, and launches the
 * application first if its process is not found. Before launching, it opens a pipe server on the
 * same pipe name. PipeConnected then reads each incoming connection until a payload whose first
 * part is the start message arrives, signals the shared AutoResetEvent and disposes the server.
 * OnNewMessage waits on that event for up to ten seconds. It then URL-decodes the message,
 * prefixes it with a tag and the separator, and sends it through CommunicationUtils. The pipe
 * server field and the event are static state shared by the calling thread and the asynchronous
 * callback.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Web;
using Sollenix.Global.Settings;
using SolleNix.Utils.IO;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Windows;
using SolleNix.Utils.Windows.WinAPI;

namespace Sollenix.Tools
{
    public static class CustomProtocolUtils
    {
        /// <summary>
        /// Limits how long OnNewMessage blocks while the launched application reports its start;
        /// after the timeout the message is dropped.
        /// </summary>
        private static readonly TimeSpan WAIT_FOR_APPLICATION_START_TIMEOUT = TimeSpan.FromSeconds(10);

        private static readonly string CLIENT_ADDRESS = "SollenixAgent_83570542-C5F8-47BA-B854-DB660C1500BB_Pipe";

        /// <summary>
        /// Joins the parts of the outgoing payload and splits received bytes, so a message "abc" is
        /// sent as "CUSTOM_PROTOCOL,,,abc".
        /// </summary>
        private const string MESSAGE_PAYLOAD_SEPARATOR = ",,,";

        /// <summary>
        /// Assigned by StartListeningPipe, read by the PipeConnected callback and disposed by
        /// Release; null until the first launch attempt.
        /// </summary>
        private static NamedPipeServerStream m_PipeServer;

        private const string APPLICATION_START_MESSAGE = "START";

        /// <summary>
        /// Auto-reset, so one Set releases a single WaitOne; it is set only when the start message
        /// arrives.
        /// </summary>
        private static readonly AutoResetEvent EVENT_START_APPLICATION_NOTIFY = new AutoResetEvent(false);


        public static void OnNewMessage(string customProtocolMessage)
        {
            Logger.Info("Start handling new custom protocol message {0}", customProtocolMessage);

            if (string.IsNullOrEmpty(customProtocolMessage))
            {
                return;
            }

            var isApplicationRunning = IsApplicationRunning();
            if (!isApplicationRunning)
            {
                RunApplication();

                // WaitOne returns true only if the start message signalled the event in time, so
                // the flag now means the application is ready, not just launched.
                isApplicationRunning = EVENT_START_APPLICATION_NOTIFY.WaitOne(WAIT_FOR_APPLICATION_START_TIMEOUT);
            }

            if (!isApplicationRunning)
            {
                Logger.Verbose("Message will not be send. Agent is not ready to handle it");

                // Disposing the server here stops it from waiting for a late start message.
                Release();

                return;
            }

            // For example "a%20b" decodes to "a b"; UrlDecode also turns '+' into a space.
            var message = HttpUtility.UrlDecode(customProtocolMessage);

            var payload = $"CUSTOM_PROTOCOL{MESSAGE_PAYLOAD_SEPARATOR}{message}";
            CommunicationUtils.SendMessage(CLIENT_ADDRESS, payload, 1000);
            Logger.Info("The custom protocol message has been handled successfully");
        }

        private static void RunApplication()
        {
            Logger.Verbose("Run application");

            // The pipe is opened before the executable starts, so a listener already exists when
            // the application connects to report its start.
            StartListeningPipe();

            StartApplication();
        }

        private static void StartListeningPipe()
        {
            try
            {
                Logger.Verbose("Open pipe server");

                // A failure is only logged and m_PipeServer keeps its previous value, so
                // OnNewMessage then waits until the timeout.
                m_PipeServer = CommunicationUtils.OpenPipeServer(CLIENT_ADDRESS, PipeConnected, 100);
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot create a pipe server: {0}", ex);
            }
        }

        private static void PipeConnected(IAsyncResult asyncResult)
        {
            try
            {
                // Completes the pending connection wait that triggered this callback.
                m_PipeServer.EndWaitForConnection(asyncResult);

                var receivedMessageBytes = m_PipeServer.ReadToEnd();
                // Disconnecting after the read lets the same server instance accept another
                // client.
                m_PipeServer.Disconnect();
                var messagePayload = GetMessagePayload(receivedMessageBytes);
                // An empty message or one made only of separators splits into zero parts.
                if (messagePayload.Length == 0)
                {
                    return;
                }

                // Only the first part is compared, so "START,,,x" also counts as the start
                // message.
                if (messagePayload[0] == APPLICATION_START_MESSAGE)
                {
                    EVENT_START_APPLICATION_NOTIFY.Set();
                    Release();
                }
                else
                {
                    // Any other message re-arms the server for the next connection, so listening
                    // continues until the start message arrives.
                    m_PipeServer.BeginWaitForConnection(PipeConnected, null);
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                // Disposal by Release shows up as ObjectDisposedException and is ignored above;
                // other errors are logged and the server is not re-armed.
                Logger.Error("Error accepting connection: {0}", ex);
            }
        }

        private static string[] GetMessagePayload(byte[] receivedMessage)
        {
            // RemoveEmptyEntries drops empty pieces, so ",,,START" yields just ["START"].
            var receivedMessageString = Encoding.UTF8.GetString(receivedMessage);
            return receivedMessageString.Split(new[]
            {
                MESSAGE_PAYLOAD_SEPARATOR
            }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static void Release()
        {
            try
            {
                // The null-conditional covers the cases where no launch was attempted or pipe
                // creation failed.
                m_PipeServer?.Dispose();
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot release mutex: {0}", ex);
            }
        }

        private static void StartApplication()
        {
            WindowsTools.ExecuteCommand(Locations.SollenixExecutablePath);
        }

        private static bool IsApplicationRunning()
        {
            // GetFileNameWithoutExtension turns "Sollenix.exe" into "Sollenix", the process name
            // used for the lookup.
            return ProcessUtils.IsProcessRunning(Path.GetFileNameWithoutExtension("Sollenix.exe"), true);
        }
    }
}
