/*
 * A TinyMessenger message carrying a sender and a TLS server name, both set once in the
 * constructor and read-only afterwards.
 */
using TinyMessenger;

namespace Sollenix.Filter
{
    public class EvCertificateIgnoredMessage : ITinyMessage
    {
        public EvCertificateIgnoredMessage(object sender, string tlsServerName)
        {
            Sender = sender;
            TlsServerName = tlsServerName;
        }

        public object Sender { get; private set; }

        public string TlsServerName { get; private set; }
    }
}
