/*
 * Asks the UI client to open settings, naming UiApplicationApiClient as the target client type.
 */
namespace Sollenix.Ipc.Events
{
    using SolleNix.Utils.Ipc.Events;
    using System.Runtime.Serialization;

    using Sollenix.Ipc.Client;

    [DataContract]
    public class ServiceOpenSettingsMessage : ServiceMessage
    {
        public ServiceOpenSettingsMessage()
        {
            // Sets the target explicitly because the base ServiceMessage is used here, not
            // ServiceToUIMessage.
            this.TargetClientTypeName = typeof(UiApplicationApiClient).FullName;
        }
    }
}
