/*
 * Defines a payload-free service message, serialized as a data contract, announcing that advanced
 * settings changed.
 */
namespace Sollenix.Ipc.Events
{
    using SolleNix.Utils.Ipc.Events;
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceAdvancedSettingsChangedMessage : ServiceMessage
    {
        public ServiceAdvancedSettingsChangedMessage() : base()
        {
        }
    }
}
