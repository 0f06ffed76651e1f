/*
 * Defines an empty service message announcing a change to the system DNS server.
 */
namespace Sollenix.Ipc.Events
{
    using SolleNix.Utils.Ipc.Events;

    public class ServiceSystemDnsServerChangedMessage : ServiceMessage
    {
    }
}
