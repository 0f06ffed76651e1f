/*
 * Abstract base for tray-bound messages; they share the UI target and clear SenderId.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    [DataContract]
    public abstract class ServiceToTrayMessage : ServiceToUIMessage
    {
        protected ServiceToTrayMessage()
        {
            // Runs after the ServiceToUIMessage constructor, so the UI target stays and only
            // SenderId is reset.
            this.SenderId = null;
        }
    }
}
