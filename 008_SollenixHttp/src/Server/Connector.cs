using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sollenix.Commons.Lang;

namespace Sollenix.Http.Server
{
    /// <summary>
    /// Plain TCP connector: listens on a port of all addresses and raises
    /// <see cref="ConnectionCreated"/> for each accepted client.
    /// </summary>
    public class Connector : IConnector
    {
        private readonly int m_Port;
        private TcpListener m_Listener;
        private Thread m_AcceptThread;

        public Connector(int port)
        {
            m_Port = port;
        }

        public event ConnectionCreatedHandler ConnectionCreated;

        /// <summary>
        /// The endpoint listened on once open (port 0 is given one by the system).
        /// </summary>
        public IPEndPoint LocalEndPoint
        {
            get { return m_Listener == null ? null : (IPEndPoint)m_Listener.LocalEndpoint; }
        }

        public void Open()
        {
            m_Listener = new TcpListener(IPAddress.Any, m_Port);
            m_Listener.Start();
            m_AcceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "Connector " + m_Port };
            m_AcceptThread.Start(m_Listener);
        }

        public void Close()
        {
            var listener = m_Listener;
            m_Listener = null;
            if (listener != null)
            {
                listener.Stop();
            }
        }

        private void AcceptLoop(object state)
        {
            var listener = (TcpListener)state;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception ex)
                {
                    // Stop() ends the loop through an exception from AcceptTcpClient.
                    Logger.Verbose("Connector on port {0} stopped accepting: {1}", m_Port, ex.Message);
                    return;
                }

                var handler = ConnectionCreated;
                if (handler == null)
                {
                    client.Close();
                    continue;
                }
                ThreadPool.QueueUserWorkItem(_ => handler(new ServerConnection(new ConnectionData(client, client.GetStream()))));
            }
        }
    }
}
