/*
 * Asks the UI client to open the filtering log, addressing it directly by its client type name.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    using Sollenix.Ipc.Client;
    using SolleNix.Utils.Ipc.Events;

    [DataContract]
    public class ServiceOpenFilteringLogMessage : ServiceMessage
    {
        public ServiceOpenFilteringLogMessage() : base()
        {
            // Sets the same target type that ServiceToUIMessage sets, but this class derives
            // directly from ServiceMessage.
            this.TargetClientTypeName = typeof(UiApplicationApiClient).FullName;
        }
    }
}
