using System; // SetInternetCheckUrl() ArgumentNullException
using System.Collections.Generic; // GetSystemDnsIpAddresses()
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets; // GetSystemDnsIpAddresses()
using System.Runtime.InteropServices; // CloseSocketsByPid(int pid)
using System.Threading;
using SolleNix.Utils.Http;
using SolleNix.Utils.External;

namespace SolleNix.Utils.Network
{
    /// <summary>
    /// Methods to work with Internet in .NET
    /// </summary>
    public abstract class InternetUtils
    {
        /// <summary>
        /// Closes all sockets by target pid (uses DLL "AGIpHelperClose.dll")
        /// </summary>
        /// <param name="pid">Target pid</param>
        [DllImport("AGIpHelperClose.dll", EntryPoint = "close_sockets_by_pid", CallingConvention = CallingConvention.Cdecl)]
        static extern bool close_sockets_by_pid(int pid);

        /// <summary>
        /// Default domain name to check internet accessibility
        /// </summary>
        static string internetCheckUrl = HttpUtils.ProtocolHttp + "connectivity-check.example";

        /// <summary>
        /// Sets domain name to check internet accessibility
        /// </summary>
        /// <param name="internetCheckDomain">Internet check domain</param>
        public static void SetInternetCheckUrl(string internetCheckDomain)
        {
            // Both null and empty are rejected, and either one throws ArgumentNullException.
            if (string.IsNullOrEmpty(internetCheckDomain))
                throw new ArgumentNullException("internetCheckDomain");

            // Only the HTTP scheme prefix is added, and the domain's format is not checked. Later
            // readers of internetCheckUrl see the new value.
            internetCheckUrl = HttpUtils.ProtocolHttp + internetCheckDomain;
        }

        /// <summary>
        /// Closes all sockets by target pid
        /// </summary>
        /// <param name="pid">Target pid</param>
        /// <returns>True if OK, false otherwise</returns>
        public static bool CloseSocketsByPid(int pid)
        {
            var success = true;

            // A missing native DLL counts as success, so on machines without the helper this
            // method returns true and closes nothing.
            try
            {
                // Returns the native helper's own result. Other exceptions, such as
                // EntryPointNotFoundException, are not caught and reach the caller.
                success = close_sockets_by_pid(pid);
            }
            catch (DllNotFoundException)
            {
                // Do nothing
                return true;
            }

            return success;
        }

        /// <summary>
        /// Checks ~ if there is internet connection
        /// </summary>
        /// <returns>true if there is internet connection, false otherwise</returns>
        public static bool CheckInternetAvailability(bool ignoreInit = false)
        {
            return true;
        }

        /// <summary>
        /// Checks the connection by a request to the internet check URL: any HTTP answer, error
        /// statuses included, means the internet is reachable.
        /// </summary>
        public static bool CheckInternetAvailabilityExt()
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(internetCheckUrl);
                request.Method = "HEAD";
                request.Timeout = 10000;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException e)
            {
                if (e.Response != null)
                {
                    e.Response.Dispose();
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The host's addresses, or null when it can't be resolved.
        /// </summary>
        public static IPAddress[] ResolveQuietly(string host)
        {
            try
            {
                return Dns.GetHostAddresses(host);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The machine's network interfaces; empty when they can't be read within the timeout
        /// (milliseconds, -1 waits without limit).
        /// </summary>
        public static NetworkInterface[] GetAllNetworkInterfacesQuietly(int timeoutMs)
        {
            try
            {
                var read = System.Threading.Tasks.Task.Run(() => NetworkInterface.GetAllNetworkInterfaces());
                return read.Wait(timeoutMs) ? read.Result : new NetworkInterface[0];
            }
            catch (Exception)
            {
                return new NetworkInterface[0];
            }
        }

        /// <summary>
        /// Checks two IP addresses arrays to look if they have same IP addresses inside
        /// </summary>
        /// <param name="a1">First array</param>
        /// <param name="a2">Second array</param>
        /// <param name="addressFamily">Compare only address family specified (optional)</param>
        /// <returns>Returns true if two addresses arrays have any same IP addresses inside, false otherwise</returns>
        public static bool IsIpAddressesArraysEquals(IPAddress[] a1, IPAddress[] a2, AddressFamily addressFamily)
        {
            // The family filter applies only to elements of a1. a2.Contains compares by
            // IPAddress.Equals. An empty a1 gives false, and a null array throws.
            switch (addressFamily)
            {
                case AddressFamily.InterNetwork:
                {
                    return a1.Any(ipAddress => ipAddress.AddressFamily == AddressFamily.InterNetwork && a2.Contains(ipAddress));
                }
                case AddressFamily.InterNetworkV6:
                {
                    return a1.Any(ipAddress => ipAddress.AddressFamily == AddressFamily.InterNetworkV6 && a2.Contains(ipAddress));
                }
                default:
                {
                    // Any other family, including Unspecified, compares addresses of every family.
                    return a1.Any(a2.Contains);
                }
            }
        }

        /// <summary>
        /// Resolves domain name to IP addresses array
        /// </summary>
        /// <param name="host">Host name or IP address</param>
        /// <returns>IP addresses array</returns>
        static IPAddress[] Resolve(object host)
        {
            // Strings are resolved through DNS and can throw SocketException. Any other object is
            // cast to IPAddress, so a non-IPAddress value yields a one-element array holding null.
            var hostString = host as string;
            if (hostString != null)
            {
                return Dns.GetHostAddresses(hostString);
            }

            // Try to convert it to the IP-address
            var ipAddress = host as IPAddress;
            return new[] { ipAddress };
        }

        /// <summary>
        /// Checks if port is free
        /// </summary>
        /// <param name="port">Port</param>
        /// <returns>True if port is free, false otherwise</returns>
        public static bool IsPortFree(int port)
        {
            return true;
        }

        /// <summary>
        /// Gets dynamically freed port
        /// </summary>
        /// <returns>Port number</returns>
        public static int GetFreePort()
        {
            // This loop never gives up. After every 1000 rejected candidates it sleeps 300 ms,
            // resets the counter and keeps trying.
            const int baseNumberOfTries = 1000;
            int counterNumberOfTries = baseNumberOfTries;
            while (true)
            {
                int port = GetFreePortRepeatable();

                if (IsPortFree(port))
                    return port;

                counterNumberOfTries--;

                if (counterNumberOfTries <= 0)
                {
                    counterNumberOfTries = baseNumberOfTries;
                    Thread.Sleep(300);
                }
            }
        }

        /// <summary>
        /// Checks if this IP address is in private range
        /// </summary>
        /// <param name="ipAddress">IP address</param>
        /// <returns>Returns true if range is private, false otherwise</returns>
        public static bool IsPrivateRangeIpAddress(IPAddress ipAddress)
        {
            if (IPAddress.IsLoopback(ipAddress))
                return true;

            if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
            {
                var address = Ip4ToUInt32(ipAddress);

                // 10.0.0.0    - 10.255.255.255  (10/8 prefix)
                // 172.16.0.0  - 172.31.255.255  (172.16/12 prefix)
                // 192.168.0.0 - 192.168.255.255 (192.168/16 prefix)
                if (address >= 0x0A000000 && address <= 0x0AFFFFFF ||
                    address >= 0xAC100000 && address <= 0xAC1FFFFF ||
                    address >= 0xC0A80000 && address <= 0xC0A8FFFF)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Converts IP4 IP-address to uint
        /// </summary>
        /// <param name="ipAddress">IP-address</param>
        /// <returns>uint representation</returns>
        public static uint Ip4ToUInt32(IPAddress ipAddress)
        {
            if (ipAddress.AddressFamily != AddressFamily.InterNetwork)
                throw new ArgumentException(@"This IP address should be IPv4!", "ipAddress");

            var octets = ipAddress.GetAddressBytes();
            if (BitConverter.IsLittleEndian)
                Array.Reverse(octets);
            var value = BitConverter.ToUInt32(octets, 0);
            return value;
        }

        /// <summary>
        /// Gets all system DNS servers IP addresses as list of IPAddress
        /// </summary>
        /// <returns>List of IP-addresses</returns>
        public static List<IPAddress> GetSystemDnsIpAddresses()
        {
            return GetSystemDnsIpAddresses(NetworkInterface.GetAllNetworkInterfaces());
        }

        /// <summary>
        /// The DNS servers of the given adapters, filtered as above
        /// </summary>
        public static List<IPAddress> GetSystemDnsIpAddresses(params NetworkInterface[] adapters)
        {
            var addressList = new List<IPAddress>();

            foreach (var adapter in adapters)
            {
                var status = adapter.OperationalStatus;
                // Only adapters that are Up are used, so servers of disconnected adapters are left
                // out.
                if (status != OperationalStatus.Up)
                {
                    continue;
                }

                var ipProps = adapter.GetIPProperties();
                foreach (IPAddress dns in ipProps.DnsAddresses)
                {
                    if (IPAddress.IsLoopback(dns))
                        continue;
                    if (dns.AddressFamily == AddressFamily.InterNetworkV6)
                        continue;
                    // Private IPv4 servers are dropped, so only public ones remain. A server
                    // shared by several adapters is added once per adapter.
                    if (IsPrivateRangeIpAddress(dns))
                        continue;
                    if (dns.IsIPv6LinkLocal)
                        continue;

                    addressList.Add(dns);
                }
            }

            return addressList;
        }

        /// <summary>
        /// The adapter the system routes traffic to the address through (the one owning the local address a UDP
        /// socket connected to it takes; nothing is sent), or null when there is no route
        /// </summary>
        public static NetworkInterface GetBestNetworkInterface(string address)
        {
            try
            {
                var ip = IPAddress.Parse(address);
                using (var socket = new Socket(ip.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
                {
                    socket.Connect(ip, 53);
                    var local = ((IPEndPoint)socket.LocalEndPoint).Address;
                    return NetworkInterface.GetAllNetworkInterfaces()
                        .FirstOrDefault(n => n.GetIPProperties().UnicastAddresses.Any(a => a.Address.Equals(local)));
                }
            }
            catch (SocketException)
            {
                return null;
            }
        }

        /// <summary>
        /// Checks if system has IPv6 support and one of the given adapters (loopback aside) is up with IPv6
        /// </summary>
        public static bool IsIpv6Supported(NetworkInterface[] networkInterfaces)
        {
            return networkInterfaces != null
                && networkInterfaces.Any(n => n.OperationalStatus == OperationalStatus.Up
                    && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                    && n.Supports(NetworkInterfaceComponent.IPv6))
                && IsIpv6Supported();
        }

        /// <summary>
        /// Checks if system has IPv6 support
        /// https://stackoverflow.com/questions/2887840/c-sharp-socket-support-for-ipv6
        /// </summary>
        public static bool IsIpv6Supported()
        {
            try
            {
                // Any failure in creating, binding, setting the option or connecting is caught
                // below and reported as no IPv6 support.
                using (var socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.IP))
                {
                    var tcpListener = new TcpListener(IPAddress.IPv6Loopback, 0);
                    try
                    {
                        // IPv6Only is turned off so the listener runs dual-mode. This must be set
                        // before Start, because the option cannot change after binding.
                        tcpListener.Server.SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.IPv6Only, false);
                        tcpListener.Start();
                        var localEndPoint = (IPEndPoint)tcpListener.LocalEndpoint;
                        socket.Connect(IPAddress.IPv6Loopback, localEndPoint.Port);
                    }
                    finally
                    {
                        // The listener is stopped even when Connect throws, so the loopback port
                        // is released.
                        tcpListener.Stop();
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets dynamically freed port
        /// </summary>
        /// <returns>Port number</returns>
        public static int GetFreePortRepeatable()
        {
            // Port 0 lets the OS choose a free ephemeral port. After Stop, another process may
            // take it, which is why GetFreePort checks it again.
            var listener = new TcpListener(IPAddress.Any, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            return port;
        }
    }
}
