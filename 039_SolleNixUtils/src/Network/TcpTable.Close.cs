namespace SolleNix.Utils.Network
{
    /// <summary>
    /// The closing calls under the names the core API (026) uses.
    /// </summary>
    public partial class TcpTable
    {
        public bool CloseTcpConnectionsByPid(uint pid)
        {
#pragma warning disable 618
            return CloseEstablishedTcpIpv4ConnectionsByPid(pid);
#pragma warning restore 618
        }

        public bool CloseTcpConnectionsByPort(short port)
        {
            return CloseTcpIpv4ConnectionsByPort((ushort)port);
        }
    }
}
