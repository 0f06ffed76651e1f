using System;
using System.Diagnostics.CodeAnalysis;
using Sollenix.Commons.Lang;

namespace Sollenix.Http.Server
{
    /// <summary>
    ///   Tcp socket address (process name + ip + port)
    /// </summary>
    public class SocketAddress
    {
        public const string REDIRECT_MARKER = "REDIRECT";

        /// <summary>
        /// Expects at least four space separated fields. Fewer throw IndexOutOfRangeException.
        /// </summary>
        public SocketAddress(string line)
        {
            ParseLine(line);
        }

        /// <summary>
        ///   Parse line formatted as &lt;CLIENT_ADDRESS&gt; &lt;PROCESS_NAME&gt; &lt;IP&gt; &lt;PORT&gt;
        /// </summary>
        /// <param name="line"> Socket address in string representation </param>
        private void ParseLine(string line)
        {
            var parts = line.Split(' ');
            // The first field, the client address, is skipped and not stored.
            ProcessName = parts[1];
            Ip = parts[2];
            // Falls back to 0x50 when the port text does not parse. Values above 65535 wrap when
            // cast to ushort.
            Port = (ushort) NumberUtils.ToInt(parts[3], 0x50);
        }

        /// <summary>
        ///   Ip address
        /// </summary>
        public string Ip { get; private set; }

        public string ProcessName { get; set; }

        /// <summary>
        ///   Port
        /// </summary>
        public ushort Port { get; private set; }

        public override string ToString()
        {
            return string.Format("{0} {1}:{2}", ProcessName, Ip, Port);
        }
    }
}
