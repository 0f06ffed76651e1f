/*
 * Defines an empty data-contract message for UI clients announcing changed userscripts settings.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceUserscriptsSettingsChangedMessage : ServiceToUIMessage
    {
        public ServiceUserscriptsSettingsChangedMessage()
        {
        }
    }
}
