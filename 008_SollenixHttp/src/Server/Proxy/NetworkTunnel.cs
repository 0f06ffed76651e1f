/*
 * Relays bytes both ways between two connected TCP clients until either side closes or a read or
 * write fails, counting the bytes in each direction. Tunnel runs a polling loop on the calling
 * thread: each pass copies whatever either stream has ready through one shared 8 KB buffer, sleeps
 * briefly, and the loop finally returns the counters. Dispose closes both clients and their
 * streams; it is separate from Tunnel, so the caller disposes after Tunnel returns.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using Sollenix.Commons.Lang;

namespace Sollenix.Http.Server.Proxy
{
    public class NetworkTunnel : IDisposable
    {
        private const int BUFFER_SIZE = 8192;

        private readonly TcpClient m_InClient;
        private readonly NetworkStream m_InStream;
        private readonly TcpClient m_OutClient;
        private readonly NetworkStream m_OutStream;
        private TunnelStatistics m_Statistics;

        public NetworkTunnel(NetworkStream outStream, TcpClient outClient, NetworkStream inStream, TcpClient inClient)
        {
            m_OutStream = outStream;
            m_InStream = inStream;

            m_OutClient = outClient;
            m_InClient = inClient;
        }

        public void Dispose()
        {
            try
            {
                m_InClient.Close();
                m_OutClient.Close();

                m_OutStream.Dispose();
                m_InStream.Dispose();
            }
            catch (Exception ex)
            {
                Logger.Verbose("Error on tunnel disposing: {0}", ex.FormatException());
            }
        }

        public TunnelStatistics Tunnel()
        {
            m_Statistics = new TunnelStatistics();

            try
            {
                var buffer = new byte[BUFFER_SIZE];
                while (m_InClient.Connected && m_OutClient.Connected)
                {
                    var dataAvailable = false;

                    // Reads only when data is ready, so Read does not block and the opposite
                    // direction is still serviced on the same pass.
                    if (m_InStream.DataAvailable)
                    {
                        var byteCount = m_InStream.Read(buffer, 0, BUFFER_SIZE);
                        m_OutStream.Write(buffer, 0, byteCount);
                        dataAvailable = true;
                        m_Statistics.BytesSend += byteCount;
                    }

                    if (m_OutStream.DataAvailable)
                    {
                        var byteCount = m_OutStream.Read(buffer, 0, BUFFER_SIZE);
                        m_InStream.Write(buffer, 0, byteCount);
                        dataAvailable = true;
                        m_Statistics.BytesReceived += byteCount;
                    }

                    if (!dataAvailable)
                    {
                        // A read-ready poll with no data available means the peer has closed its
                        // side, so the tunnel ends; the 100 microsecond timeout keeps this check
                        // short.
                        if ((m_InClient.Client.Poll(100, SelectMode.SelectRead) && !m_InStream.DataAvailable) ||
                            (m_OutClient.Client.Poll(100, SelectMode.SelectRead) && !m_OutStream.DataAvailable))
                        {
                            break;
                        }

                        // Idle passes sleep 5 ms to avoid spinning, while active passes sleep only
                        // 1 ms to keep throughput up.
                        Thread.Sleep(5);
                    }
                    else
                    {
                        Thread.Sleep(1);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the tunnel, and the byte counts gathered up to the failure
                // are still returned.
                Logger.Warn("Proxy tunnel exception: {0}", ex.FormatException());
            }

            return m_Statistics;
        }
    }

    public class TunnelStatistics
    {
        public long BytesSend { get; set; }

        public long BytesReceived { get; set; }
    }
}
