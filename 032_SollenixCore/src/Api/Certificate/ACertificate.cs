using System;
using System.Security.Cryptography.X509Certificates;
using static Sollenix.Core.AGApi.AGCApi;
using Sollenix.Core.Api.Common;
using Sollenix.Core.Common.Exceptions;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Core.Api.Certificate
{
    /// <summary>
    /// Holds a root CA certificate in DER and PEM form together with its key and the status
    /// reported for it.
    /// </summary>
    public class CACertificate
    {
        /// <summary>
        /// Name for the certificate
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Subject in the issued certificate
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// DER certificate bytes
        /// </summary>
        public byte[] RootCertificate { get; set; }

        /// <summary>
        /// DER key bytes
        /// </summary>
        public byte[] RootCertificateKey { get; set; }

        /// <summary>
        /// Certificate in PEM format
        /// </summary>
        public string Pem { get; set; }

        /// <summary>
        /// CA certificate status
        /// </summary>
        public AGPFCertResult CertStatus { get; set; }

        /// <summary>
        /// Returns Name so the certificate shows by that name in lists and logs; the result is null
        /// when Name is unset.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Exception thrown by <see cref="ProxyApi.Start"/> if the configuration of the
    /// trusted root CA certificate <see cref="ProxyConfiguration.TrustedRootCACert"/> is invalid
    /// </summary>
    public class StartProxyInvalidCertException : InvalidOperationException
    {
        /// <summary>
        /// Derives from InvalidOperationException, so existing handlers for that type also catch
        /// this error.
        /// </summary>
        public StartProxyInvalidCertException(string errorMessage) : base(errorMessage)
        {
        }

        /// <summary>
        /// Keeps the underlying failure available as InnerException.
        /// </summary>
        public StartProxyInvalidCertException(string errorMessage, Exception innerException) : base(errorMessage, innerException)
        {
        }
    }
}
