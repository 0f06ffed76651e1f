using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Threading;

namespace Sollenix.Proxy
{
	/// <summary>
	/// Generic TCP server implementation
	/// </summary>
	public abstract class BaseTcpServer : IDisposable
	{
		/// <summary>
		/// Timeout waiting for listening thread to finish
		/// </summary>
		private const int STOP_TIMEOUT = 30000;

		/// <summary>
		/// Sync root object
		/// </summary>
		private readonly object m_SyncRoot = new object();

		/// <summary>
		/// TCP listener object
		/// </summary>
		private readonly TcpListener m_TcpListener;

		/// <summary>
		/// Server is started flag
		/// </summary>
		private bool m_IsStarted;

		/// <summary>
		/// TCP listening thread
		/// </summary>
		private Thread m_ListenThread;

		/// <summary>
		/// Creates new base TCP server
		/// </summary>
		/// <param name="address">Local address to listen</param>
		/// <param name="port">Local port to listen</param>
		protected BaseTcpServer(IPAddress address, int port)
		{
			Logger.Info("Initializing tcp server on {0}:{1}", address, port);

			m_TcpListener = new TcpListener(address, port);
			// ReuseAddress is set to 0, so address reuse stays off and a second server cannot bind
			// the same address and port.
			m_TcpListener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 0);
			m_TcpListener.Server.NoDelay = true;
			m_TcpListener.Server.LingerState.Enabled = false;
			m_TcpListener.Server.LingerState.LingerTime = 0;

			Logger.Info("Tcp server has been initialized");
		}

		/// <summary>
		/// Disposes resourecs
		/// </summary>
		public void Dispose()
		{
			lock (m_SyncRoot)
			{
				Logger.Info("Disposing tcp server");
				Stop();
				Logger.Info("Tcp server has been disposed");
			}
		}

		/// <summary>
		/// Starts tcp server
		/// </summary>
		public void Start()
		{
			lock (m_SyncRoot)
			{
				Logger.Info("Starting tcp server");

				if (m_IsStarted)
				{
					throw new InvalidOperationException("Tcp server is already started");
				}

				m_IsStarted = true;

				StartListenThread();

				Logger.Info("Tcp server has been started");
			}
		}

		/// <summary>
		/// Stops running tcp server
		/// </summary>
		public void Stop()
		{
			lock (m_SyncRoot)
			{
				Logger.Info("Stopping tcp server");

				if (!m_IsStarted)
				{
					return;
				}

				m_IsStarted = false;

				StopListenThread();

				Logger.Info("Tcp server has been stopped");
			}
		}

		/// <summary>
		/// Joins running listen thread. Use in pair with <see cref="Stop"/> method.
		/// </summary>
		public void Join()
		{
			// Join holds m_SyncRoot while it waits, so Stop cannot get the lock until the listen
			// thread ends by itself.
			lock (m_SyncRoot)
			{
				Logger.Info("Join has been called");

				if (!m_IsStarted)
				{
					return;
				}

				if (m_ListenThread != null)
				{
					m_ListenThread.Join();
				}

				Logger.Info("Exiting join");
			}
		}

		/// <summary>
		/// Starts listening thread
		/// </summary>
		private void StartListenThread()
		{
			Logger.Info("Starting tcp listening thread");

			m_TcpListener.Start();

			m_ListenThread = new Thread(DoListen);
			m_ListenThread.Start();

			Logger.Info("Tcp listening thread has been started");
		}

		/// <summary>
		/// Stops listening thread
		/// </summary>
		private void StopListenThread()
		{
			Logger.Info("Stopping listening thread");

			m_TcpListener.Stop();

			// Stopping the listener makes the blocked AcceptTcpClient throw, and DoListen then
			// sees m_IsStarted false and exits. The abort only runs if that takes longer than
			// STOP_TIMEOUT.
			if (!m_ListenThread.Join(STOP_TIMEOUT))
			{
				Logger.Warn("Listening thread stop timeout has been exceed. Aborting thread.");
				m_ListenThread.Abort();
			}

			m_ListenThread = null;

			Logger.Info("Listening thread has been stopped");
		}

		/// <summary>
		/// Listen thread method
		/// </summary>
		private void DoListen()
		{
			// m_IsStarted is read here without the lock. Stop clears it before stopping the
			// listener, so the exception raised by Stop ends the loop.
			while (m_IsStarted)
			{
				try
				{
					TcpClient localClient = m_TcpListener.AcceptTcpClient();
					// Each accepted client is handled on the pool, so a slow connection never
					// blocks accepting the next one.
					FastThreadPool.SubmitTask(() => AcceptIncomingClient(localClient));
				}
				catch (InvalidOperationException)
				{
					Logger.Info("Tcp listener was stopped");
				}
				catch (SocketException e)
				{
					// Interrupted is the error a blocked accept gets when Stop closes the listener
					// socket.
					if (e.SocketErrorCode == SocketError.Interrupted)
					{
						Logger.Info("Tcp listener was stopped");
					}
					else
					{
						Logger.Error("Error starting listening: {0}", StringUtils.FormatException(e));
					}
				}
				catch (Exception e)
				{
					Logger.Error("Error starting listening: {0}", StringUtils.FormatException(e));
				}
			}
		}

		/// <summary>
		/// Accepts incoming client and passes it to <see cref="ProcessConnection"/>
		/// </summary>
		/// <param name="localClient">Local client</param>
		protected virtual void AcceptIncomingClient(TcpClient localClient)
		{
			try
			{
				// Disposing the context always closes the local client, whether ProcessConnection
				// returns or throws.
				using (var context = new TcpConnectionContext(localClient))
				{
					try
					{
						ProcessConnection(context);
					}
					catch (Exception e)
					{
						Logger.Error("TCP id={0} Error processing connection: {1}", context.Id, e);
					}
				}
			}
			catch (Exception e)
			{
				Logger.Error("Connection context cannot be created: {0}", e);
			}
		}

		/// <summary>
		/// Subclassing should provide protocol implementation here
		/// </summary>
		/// <param name="context">Connection context</param>
		protected abstract void ProcessConnection(TcpConnectionContext context);
	}
}
