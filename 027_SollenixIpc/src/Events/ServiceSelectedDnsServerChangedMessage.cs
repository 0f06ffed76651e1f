/*
 * Defines a data-contract-serializable service message whose constructor sets the inherited
 * SenderId to null.
 */
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    [DataContract]
    public class ServiceSelectedDnsServerChangedMessage : ServiceMessage
    {
        public ServiceSelectedDnsServerChangedMessage()
        {
            SenderId = null;
        }
    }
}
