/*
 * Defines an empty data-contract message for UI clients announcing that the browsers changed.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceBrowsersChangedMessage : ServiceToUIMessage
    {
        public ServiceBrowsersChangedMessage()
        {
        }
    }
}
