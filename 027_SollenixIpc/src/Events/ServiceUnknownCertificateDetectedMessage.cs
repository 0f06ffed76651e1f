using SolleNix.Utils.Ipc.Events;
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    /// <summary>Unknown certificate detected message</summary>
    [DataContract]
    public class ServiceUnknownCertificateDetectedMessage : ServiceMessage
    {
        /// <summary>
        /// Gets or sets the domain.
        /// </summary>
        [DataMember]
        public string Domain { get; set; }
        /// <summary>
        /// Gets or sets the application.
        /// </summary>
        [DataMember]
        public string App { get; set; }
    }
}
