/*
 * Defines an empty data-contract message for UI clients announcing changed DNS settings.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceDnsSettingsChangedMessage : ServiceToUIMessage
    {
        public ServiceDnsSettingsChangedMessage()
        {
        }
    }
}
