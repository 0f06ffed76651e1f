namespace Sollenix.Network.Filter {
    using System;

    /// <summary>
    /// Instance of this structure contains some properties of SSL connection.
    /// </summary>
    public class SslProperties
    {
        /// <summary>
        /// Server name the client asked for in the TLS handshake.
        /// </summary>
        public String TlsServerName { get; set; }
        public String RemoteCertificateSubject { get; set; }
    }
}
