/*
 * Wraps one accepted TCP client with a byte-counting stream and a sequential id shared across
 * instances, and closes the client on disposal.
 */
using System;
using System.IO;
using System.Net.Sockets;
using Sollenix.Commons.IO;

namespace Sollenix.Proxy
{
	public class TcpConnectionContext : IDisposable
	{
		private readonly static object ID_SYNC = new object();
		private const int MAX_ID = 1024*1024*1024;
		private static long m_NextId;

		private readonly TcpClient m_LocalClient;
		private readonly CountingStream m_LocalStream;

		public TcpConnectionContext(TcpClient localClient)
		{
			m_LocalClient = localClient;
			m_LocalStream = new CountingStream(localClient.GetStream());

			lock (ID_SYNC)
			{
				// Ids run from 1 to MAX_ID under the lock; once the counter reaches 1073741824 it
				// resets to 0, so the next id is 1 again.
				if (m_NextId == MAX_ID)
				{
					m_NextId = 0;
				}

				m_NextId++;
				Id = m_NextId;
			}
		}

		public long Id { get; private set; }

		public TcpClient LocalClient
		{
			get { return m_LocalClient; }
		}

		public Stream LocalStream
		{
			get { return m_LocalStream; }
		}

		/// <summary>
		/// Gets a value determining whether connection is opened and available for reading and writing operations
		/// </summary>
		public bool IsConnected
		{
			get
			{
				// The Poll result is discarded and may block up to 500 microseconds; only
				// Connected is returned.
				LocalClient.Client.Poll(500, SelectMode.SelectRead);
				return LocalClient.Connected;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			LocalClient.Close();
		}
	}
}
