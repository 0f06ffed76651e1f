namespace Sollenix.Core.Api.Certificate
{
    /// <summary>
    /// Class that is used to configure the certificate service
    /// </summary>
    public class CertificateConfiguration
    {
        /// <summary>
        /// Gets or sets store name.
        /// </summary>
        public string SystemStoreName { get; set; }
        
        /// <summary>
        /// Gets or sets nss certutil path.
        /// </summary>
        public string NssCertutilPath { get; set; }
    }
}
