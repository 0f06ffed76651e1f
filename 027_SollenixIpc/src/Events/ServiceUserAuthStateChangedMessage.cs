/*
 * Defines an empty data-contract message for UI clients announcing a change in user auth state.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceUserAuthStateChangedMessage : ServiceToUIMessage
    {
        public ServiceUserAuthStateChangedMessage()
        {
        }
    }
}
