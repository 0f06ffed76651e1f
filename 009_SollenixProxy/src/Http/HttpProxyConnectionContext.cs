using System;
using Sollenix.Http.Protocol;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;

namespace Sollenix.Proxy.Http
{
	/// <summary>
	/// <see cref="HttpProxyConnectionContext"/> encapsulates http connection context be owned by <see cref="HttpProxyServer"/>.
	/// Refer to <see cref="HttpProxyServer.ProcessConnection"/> for context usage details.
	/// </summary>
	public class HttpProxyConnectionContext : IDisposable
	{
		/// <summary>
		/// Remote connection TTL
		/// </summary>
		private const int CONNECTION_TTL = 10000; // 10 seconds

		/// <summary>
		/// Creates new http proxy connection context
		/// </summary>
		/// <param name="tcpConnectionContext">Tcp connection context</param>
		public HttpProxyConnectionContext(TcpConnectionContext tcpConnectionContext)
		{
			m_TcpConnectionContext = tcpConnectionContext;
		}

		/// <summary>
		/// Id
		/// </summary>
		public long Id
		{
			get { return m_TcpConnectionContext.Id; }
		}

		/// <summary>
		/// Gets a value determining whether connection is opened and available for reading and writing operations
		/// </summary>
		public bool IsConnected
		{
			get { return m_TcpConnectionContext.IsConnected; }
		}

		/// <summary>
		/// Local stream
		/// </summary>
		public Stream LocalStream
		{
			get { return m_TcpConnectionContext.LocalStream; }
		}

		/// <summary>
		/// Gets tcp client connected to local host. It is usually user's browser.
		/// </summary>
		public TcpClient LocalClient
		{
			get { return m_TcpConnectionContext.LocalClient; }
		}

		/// <summary>
		/// Gets remote http endpoint
		/// </summary>
		/// <param name="request">http request</param>
		/// <param name="flushCache">Determines whether remote connection should be flushed</param>
		public HttpRemoteEndPoint GetRemoteEndPoint(HttpRequest request, bool flushCache = false)
		{
			// When the request is not bypassed, this is the upstream proxy's URI, so cached
			// endpoints are keyed by proxy host and port.
			var remoteUri = GetRemoteUri(request);
			var remotePort = remoteUri.Port;
			Logger.Verbose("TCP id={0} Connecting to remote endpoint {1}:{2}", Id, remoteUri.DnsSafeHost, remotePort);

			var endPoint = GetRemoteEndPoint(remoteUri.DnsSafeHost, remotePort, flushCache);

			if (endPoint == null)
			{
				Logger.Verbose("TCP id={0} Endpoint {1}:{2} is not found in cache. Creating new endpoint.", Id, remoteUri.DnsSafeHost, remotePort);
				endPoint = new HttpRemoteEndPoint(remoteUri.DnsSafeHost, remotePort);
				endPoint.Connect();
				// The endpoint is cached only after Connect succeeds, so a failed DNS lookup or
				// connect leaves nothing in the cache.
				m_EndPoints.Add(endPoint);
			}
			else
			{
				Logger.Verbose("TCP id={0} Endpoint {1}:{2} found in cache. Using it.", Id, remoteUri.DnsSafeHost, remotePort);
			}

			return endPoint;
		}

		/// <summary>
		/// Gets remote http endpoint
		/// </summary>
		/// <param name="host">Host name</param>
		/// <param name="port">Port</param>
		/// <param name="flushCache">Determines whether remote connection should be flushed</param>
		private HttpRemoteEndPoint GetRemoteEndPoint(string host, int port, bool flushCache)
		{
			HttpRemoteEndPoint endPoint = null;

			foreach (var remoteEndPoint in m_EndPoints)
			{
				// If several entries match, the last one wins. Only that one is checked for
				// expiry.
				if (remoteEndPoint.Host == host && remoteEndPoint.Port == port)
				{
					endPoint = remoteEndPoint;
				}
			}

			if (endPoint != null)
			{
				// ConnectionTime counts from the connect, not from last use. An endpoint 10 s old
				// is therefore replaced even while it is busy.
				if (endPoint.ConnectionTime >= CONNECTION_TTL || flushCache)
				{
					endPoint.Dispose(); m_EndPoints.Remove(endPoint); endPoint = null;
				}
			}

			return endPoint;
		}

		/// <summary>
		/// Gets remote uri
		/// </summary>
		/// <param name="request">http request</param>
		private Uri GetRemoteUri(HttpRequest request)
		{
			Uri uri = request.RequestUri;

			if (!GlobalProxy.Instance.IsBypassed(uri))
			{
				uri = GlobalProxy.Instance.GetProxy(uri);
			}

			return uri;
		}

		/// <summary>
		/// Disposes resources
		/// </summary>
		public void Dispose()
		{
			Logger.Verbose("TCP id={0} Disposing http proxy connection", Id);
			m_TcpConnectionContext.Dispose();

			// Remote endpoints are closed after the local client, and only when the whole
			// keep-alive session ends.
			foreach (HttpRemoteEndPoint remoteEndPoint in m_EndPoints)
			{
				remoteEndPoint.Dispose();
			}
		}

		/// <summary>
		/// Incoming tcp connection context
		/// </summary>
		private readonly TcpConnectionContext m_TcpConnectionContext;

		/// <summary>
		/// List of pool of remote endpoints
		/// </summary>
		private readonly List<HttpRemoteEndPoint> m_EndPoints = new List<HttpRemoteEndPoint>();
	}
}
