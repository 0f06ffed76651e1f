using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sollenix.Commons.IO;

namespace Sollenix.Tests.Commons
{
    [TestFixture]
    public class TunnelTests
    {
        [Test]
        public void TunnelRelaysBothWaysAndClosesWhenOneSideEnds()
        {
            var remoteListener = new TcpListener(IPAddress.Loopback, 0);
            var localListener = new TcpListener(IPAddress.Loopback, 0);
            remoteListener.Start();
            localListener.Start();
            try
            {
                var remoteClient = new TcpClient();
                remoteClient.Connect(IPAddress.Loopback, ((IPEndPoint)remoteListener.LocalEndpoint).Port);
                TcpClient remoteServer = remoteListener.AcceptTcpClient();
                var browser = new TcpClient();
                browser.Connect(IPAddress.Loopback, ((IPEndPoint)localListener.LocalEndpoint).Port);
                TcpClient localClient = localListener.AcceptTcpClient();

                var tunnel = new Thread(() => IoUtils.Tunnel(remoteClient.GetStream(), remoteClient, localClient.GetStream(), localClient, 5000));
                tunnel.Start();

                IoUtils.Write(browser.GetStream(), Encoding.ASCII.GetBytes("ping"));
                var request = new byte[4];
                Assert.AreEqual(4, IoUtils.Read(remoteServer.GetStream(), request, 0, 4));
                Assert.AreEqual("ping", Encoding.ASCII.GetString(request));

                IoUtils.Write(remoteServer.GetStream(), Encoding.ASCII.GetBytes("pong"));
                remoteServer.Close();

                Assert.AreEqual("pong", Encoding.ASCII.GetString(browser.GetStream().ReadToEnd()));
                Assert.IsTrue(tunnel.Join(5000));
                browser.Close();
            }
            finally
            {
                remoteListener.Stop();
                localListener.Stop();
            }
        }
    }
}
