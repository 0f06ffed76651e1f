/*
 * Plain holder for one network adapter's identity, addressing, DHCP and WINS details, with a
 * ToString that renders them as labelled text lines.
 */
using System;
using System.Text;

namespace Sollenix.Commons.Network
{
    /// <summary>
    /// Adapter structures to use it in a safe way
    /// </summary>
    public class AdapterInfo
    {
        public int AdapterIndex { get; set; }

        public string AdapterType { get; set; }

        public string AdapterName { get; set; }

        public string AdapterDescription { get; set; }

        public string IpAddress { get; set; }

        public string SubnetMask { get; set; }

        public string DefaultGateway { get; set; }

        public string MacAddress { get; set; }

        public bool DhcpEnabled { get; set; }

        public string DhcpServer { get; set; }

        public DateTime LeaseObtained { get; set; }

        public DateTime LeaseExpires { get; set; }

        public bool HaveWins { get; set; }

        public string PrimaryWinsServer { get; set; }

        public string SecondaryWinsServer { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();

            // Writes four blocks separated by blank lines: identity, DHCP, addressing and WINS.
            // Each labelled line ends in an explicit \r\n, while the separators come from
            // AppendLine and so use Environment.NewLine.
            sb.AppendFormat("Index: {0}\r\n", AdapterIndex);
            sb.AppendFormat("Adapter Type: {0}\r\n", AdapterType);
            sb.AppendFormat("Name: {0}\r\n", AdapterName);
            sb.AppendFormat("Desc: {0}\r\n", AdapterDescription);

            sb.AppendLine();

            sb.AppendFormat("DHCP Enabled: {0}\r\n", DhcpEnabled);
            // Server and lease lines appear only when DHCP is enabled, and lease times use the
            // current culture's DateTime format.
            if (DhcpEnabled)
            {
                sb.AppendFormat("DHCP Server: {0}\r\n", DhcpServer);
                sb.AppendFormat("Lease Obtained: {0}\r\n", LeaseObtained);
                sb.AppendFormat("Lease Expires: {0}\r\n", LeaseExpires);
            }

            sb.AppendLine();

            sb.AppendFormat("IP Address: {0}\r\n", IpAddress);
            sb.AppendFormat("Subnet Mask: {0}\r\n", SubnetMask);
            sb.AppendFormat("Default Gateway: {0}\r\n", DefaultGateway);
            sb.AppendFormat("MAC Address: {0}\r\n", MacAddress);

            sb.AppendLine();

            sb.AppendFormat("Has WINS: {0}\r\n", HaveWins);
            // WINS server lines are written only when HaveWins is true, so a false flag hides any
            // values set in those properties.
            if (HaveWins)
            {
                sb.AppendFormat("Primary WINS Server: {0}\r\n", PrimaryWinsServer);
                sb.AppendFormat("Secondary WINS Server: {0}\r\n", SecondaryWinsServer);
            }

            return sb.ToString();
        }
    }
}
