using System.Runtime.Serialization;
using SolleNix.Utils.Interop;

namespace Sollenix.Core.Tools.Certificate
{
    /// <summary>
    /// Plain holder with no validation; any property may stay null until a caller sets it.
    /// </summary>
    /// <remarks>
    /// The payload on stdin is written from the [Serializable] Sollenix.Core.Certificate.CertificateProperties
    /// (032), so the contract here is that one's: its namespace and its property backing fields.
    /// </remarks>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Sollenix.Core.Certificate")]
    class CertificateProperties
    {
        [DataMember(Name = "<Name>k__BackingField")]
        [ManualMarshalStringToPtr]
        internal string Name { get; set; }

        /// <summary>
        /// Raw bytes carry no ManualMarshalStringToPtr attribute, unlike every string member here.
        /// </summary>
        [DataMember(Name = "<CertData>k__BackingField")]
        internal byte[] CertData { get; set; }

        [DataMember(Name = "<SystemStoreName>k__BackingField")]

        [ManualMarshalStringToPtr]
        internal string SystemStoreName { get; set; }

        [DataMember(Name = "<Subject>k__BackingField")]

        [ManualMarshalStringToPtr]
        internal string Subject { get; set; }

        [DataMember(Name = "<FirefoxPassword>k__BackingField")]

        [ManualMarshalStringToPtr]
        internal string FirefoxPassword { get; set; }

        [DataMember(Name = "<NssCertutilPath>k__BackingField")]

        [ManualMarshalStringToPtr]
        internal string NssCertutilPath { get; set; }
    }
}
