using SolleNix.Utils.Interop;

namespace Sollenix.Core.Tools.Certificate
{
    /// <summary>
    /// Plain holder with no validation; any property may stay null until a caller sets it.
    /// </summary>
    class CertificateProperties
    {
        [ManualMarshalStringToPtr]
        internal string Name { get; set; }

        /// <summary>
        /// Raw bytes carry no ManualMarshalStringToPtr attribute, unlike every string member here.
        /// </summary>
        internal byte[] CertData { get; set; }

        [ManualMarshalStringToPtr]
        internal string SystemStoreName { get; set; }

        [ManualMarshalStringToPtr]
        internal string Subject { get; set; }

        [ManualMarshalStringToPtr]
        internal string FirefoxPassword { get; set; }

        [ManualMarshalStringToPtr]
        internal string NssCertutilPath { get; set; }
    }
}
