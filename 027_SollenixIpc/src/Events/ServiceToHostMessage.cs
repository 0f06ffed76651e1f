/*
 * Abstract base for service messages addressed to the host client, set by the full type name
 * HostApplicationApiClient.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    using Sollenix.Ipc.Client;

    [DataContract]
    public abstract class ServiceToHostMessage : SolleNix.Utils.Ipc.Events.ServiceMessage
    {
        protected ServiceToHostMessage()
        {
            // Every subclass inherits this target unless its own constructor overwrites it
            // afterwards.
            this.TargetClientTypeName = typeof (HostApplicationApiClient).FullName;
        }
    }
}
