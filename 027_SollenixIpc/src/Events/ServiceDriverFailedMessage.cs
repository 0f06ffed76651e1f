/*
 * Defines an empty tray-bound data-contract message reporting that a driver failed.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceDriverFailedMessage : ServiceToTrayMessage
    {
        public ServiceDriverFailedMessage()
        {
        }
    }
}
