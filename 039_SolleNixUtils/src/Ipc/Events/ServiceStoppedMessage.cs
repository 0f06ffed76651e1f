/*
 * A data-contract message with no fields of its own beyond SenderId.
 */
using System.Runtime.Serialization;

namespace SolleNix.Utils.Ipc.Events
{
    [DataContract]
    public class ServiceStoppedMessage : ServiceMessage
    {
    }
}
