/*
 * Service message naming the domain whose EV certificate was ignored; Domain is set after
 * construction through its public setter.
 */
namespace Sollenix.Ipc.Events
{
    using SolleNix.Utils.Ipc.Events;
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceEvCertificateIgnoredMessage : ServiceMessage
    {
        [DataMember]
        public string Domain { get; set; }

        public ServiceEvCertificateIgnoredMessage()
        {
        }
    }
}
