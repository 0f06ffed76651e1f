/*
 * Holds a certificate's raw bytes together with a CertificateStatus as a serializable data
 * contract.
 */
namespace Sollenix.Global.BrowserExtensionHost
{
    using System.Runtime.Serialization;
    using Sollenix.Commons.Utils;

    [DataContract]
    public class CACertificate
    {
        private byte[] data;

        private CertificateStatus status;

        /// <summary>
        /// Getter and setter pass the array reference through unchanged, so callers share and can
        /// mutate the same byte array.
        /// </summary>
        [DataMember]
        public byte[] Data
        {
            get
            {
                return this.data;
            }

            set
            {
                this.data = value;
            }
        }

        [DataMember]
        public CertificateStatus Status
        {
            get
            {
                return this.status;
            }

            set
            {
                this.status = value;
            }
        }
    }
}
