using System.Runtime.Serialization;
using Sollenix.Commons.BrowserExtensionHost;

namespace Sollenix.Global.BrowserExtensionHost
{
    /// <summary>
    /// CA certificate object
    /// </summary>
    [DataContract]
    public class CACertificate
    {
        /// <summary>
        /// Certificate data.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        [DataMember]
        public CertificateStatus Status { get; set; }
    }
}
