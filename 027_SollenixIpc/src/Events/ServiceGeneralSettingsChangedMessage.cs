/*
 * Defines an empty data-contract service message announcing changed general settings.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;
    using SolleNix.Utils.Ipc.Events;

    [DataContract]
    public class ServiceGeneralSettingsChangedMessage : ServiceMessage
    {
        public ServiceGeneralSettingsChangedMessage()
        {
        }
    }
}
