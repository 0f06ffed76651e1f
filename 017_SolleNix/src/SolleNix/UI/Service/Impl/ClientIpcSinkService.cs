using System;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using Sollenix.Commons;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.IO;
using SolleNix.Utils.Windows;
using TinyIoC;

namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    /// The UI's pipe "&lt;client mutex id&gt;_Pipe", where other processes leave one message a connection
    /// (UTF-8, fields split by ",,,"): the installers' "CLOSE" (019/040 CloseRunningApps) closes the program,
    /// another starting copy's "ARUN" shows the main window, and the tools' "CUSTOM_PROTOCOL,,,link"
    /// (022 CustomProtocolUtils) goes to the custom-protocol command service. On start the UI sends "START"
    /// there first, which a tool that started it waits for.
    /// </summary>
    public class ClientIpcSinkService : IClientIpcSinkService
    {
        internal const string PIPE_NAME = Constants.CLIENT_LOCAL_MUTEX_ID + "_Pipe";
        internal const string MESSAGE_PAYLOAD_SEPARATOR = ",,,";
        internal const string APPLICATION_START_MESSAGE = "START";
        internal const string ALREADY_RUN_MESSAGE = "ARUN";
        internal const string APPLICATION_CLOSE_MESSAGE = "CLOSE";
        internal const string CUSTOM_PROTOCOL_MESSAGE = "CUSTOM_PROTOCOL";
        private const int START_MESSAGE_TIMEOUT_MS = 1000;

        private readonly object m_SyncRoot = new object();
        private NamedPipeServerStream m_PipeServer;
        private Action m_ShowSolleNixWindowAction;

        /// <inheritdoc />
        public void Start()
        {
            lock (m_SyncRoot)
            {
                if (m_PipeServer != null)
                {
                    return;
                }

                NotifyStarted();
                try
                {
                    m_PipeServer = CommunicationUtils.OpenPipeServer(PIPE_NAME, PipeConnected);
                }
                catch (Exception ex)
                {
                    Logger.Error("Cannot create the UI pipe server: {0}", ex);
                }
            }
        }

        /// <inheritdoc />
        public void Stop()
        {
            lock (m_SyncRoot)
            {
                m_PipeServer?.Dispose();
                m_PipeServer = null;
            }
        }

        /// <inheritdoc />
        public void SetShowSolleNixWindowAction(Action showSolleNixWindowAction)
        {
            m_ShowSolleNixWindowAction = showSolleNixWindowAction;
        }

        /// <summary>
        /// A tool that started the UI for a link listens on the pipe until the UI says it started
        /// </summary>
        private static void NotifyStarted()
        {
            try
            {
                CommunicationUtils.SendMessage(PIPE_NAME, APPLICATION_START_MESSAGE, START_MESSAGE_TIMEOUT_MS);
            }
            catch (Exception ex)
            {
                Logger.Verbose("No one waits for the start message: {0}", ex.Message);
            }
        }

        private void PipeConnected(IAsyncResult asyncResult)
        {
            var pipeServer = (NamedPipeServerStream)asyncResult.AsyncState;
            try
            {
                pipeServer.EndWaitForConnection(asyncResult);
                var message = Encoding.UTF8.GetString(pipeServer.ReadToEnd());
                pipeServer.Disconnect();
                pipeServer.BeginWaitForConnection(PipeConnected, pipeServer);
                HandleMessage(message);
            }
            catch (ThreadAbortException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                Logger.Error("Error accepting a UI pipe connection: {0}", ex);
            }
        }

        /// <summary>
        /// Acts on one message of the pipe
        /// </summary>
        public void HandleMessage(string message)
        {
            var payload = (message ?? string.Empty).Split(new[] { MESSAGE_PAYLOAD_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);
            if (payload.Length == 0)
            {
                return;
            }

            Logger.Info("UI pipe message: {0}", payload[0]);
            switch (payload[0])
            {
                case ALREADY_RUN_MESSAGE:
                    m_ShowSolleNixWindowAction?.Invoke();
                    break;
                case APPLICATION_CLOSE_MESSAGE:
                    TinyIoCContainer.Current.Resolve<IClientAppStateControlService>().CloseApp();
                    break;
                case CUSTOM_PROTOCOL_MESSAGE:
                    if (payload.Length > 1)
                    {
                        TinyIoCContainer.Current.Resolve<IClientCustomProtocolCommandService>().HandleCustomProtocolCommand(payload[1]);
                    }

                    break;
            }
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
