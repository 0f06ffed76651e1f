/*
 * Defines an empty data-contract message for UI clients about driver debugging.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceDebugDriversMessage : ServiceToUIMessage
    {
        public ServiceDebugDriversMessage()
        { }
    }
}
