/*
 * Abstract base for messages to UI clients, targeted by the full type name of
 * UiApplicationApiClient.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    using Sollenix.Ipc.Client;

    [DataContract]
    public abstract class ServiceToUIMessage : SolleNix.Utils.Ipc.Events.ServiceMessage
    {
        protected ServiceToUIMessage()
        {
            // Subclasses such as ServiceToTrayMessage run their constructors after this one and
            // keep this target.
            this.TargetClientTypeName = typeof(UiApplicationApiClient).FullName;
        }
    }
}
