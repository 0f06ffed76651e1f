/*
 * Defines an empty data-contract service message reporting that the browser API was not
 * authorized.
 */
namespace Sollenix.Ipc.Events
{
    using SolleNix.Utils.Ipc.Events;
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceBrowserApiNotAuthorizedMessage : ServiceMessage
    {
        public ServiceBrowserApiNotAuthorizedMessage()
        {
        }
    }
}
