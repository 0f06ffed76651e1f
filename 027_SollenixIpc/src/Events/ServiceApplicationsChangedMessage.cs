/*
 * Defines an empty data-contract message for UI clients announcing that the applications list
 * changed.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceApplicationsChangedMessage : ServiceToUIMessage
    {
        public ServiceApplicationsChangedMessage()
        {
            // SenderId is cleared after the base constructor has set the UI target type.
            this.SenderId = null;
        }
    }
}
