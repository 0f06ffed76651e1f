/*
 * Defines an empty tray-bound message reporting that DNS proxy initialization failed.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceDnsProxyInitializationFailedMessage : ServiceToTrayMessage
    {
        public ServiceDnsProxyInitializationFailedMessage()
        {
        }
    }
}
