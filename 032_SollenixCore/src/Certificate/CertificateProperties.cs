namespace Sollenix.Core.Certificate
{
    using System;

    using SolleNix.Utils.Interop;

    /// <summary>
    /// Certificate properties.
    /// </summary>
    [Serializable]
    public class CertificateProperties
    {
        /// <summary>
        /// Certificate name.
        /// </summary>
        [ManualMarshalStringToPtr]
        public string Name { get; set; }

        /// <summary>
        /// Certificate data.
        /// </summary>
        public byte[] CertData { get; set; }

        /// <summary>
        /// System store name.
        /// </summary>
        [ManualMarshalStringToPtr]
        public string SystemStoreName { get; set; }

        /// <summary>
        /// Certificate subject.
        /// </summary>
        [ManualMarshalStringToPtr]
        public string Subject { get; set; }

        [ManualMarshalStringToPtr]
        public string NssCertutilPath { get; set; }
    }
}
