/*
 * Carries a single Path string, which is its only declared data member.
 */
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    [DataContract]
    public class ServiceFilterSubscriptionDetectedMessage : ServiceMessage
    {
        [DataMember]
        public string Path { get; set; }
    }
}
