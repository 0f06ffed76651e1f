/*
 * Defines a serializable ServiceMessage subclass that adds no data members or behavior.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceUserscriptSettingsChangedMessage : ServiceMessage
    {
        public ServiceUserscriptSettingsChangedMessage()
        {
        }
    }
}
