/*
 * Defines an empty service message for changed annoyances settings; it has no DataContract
 * attribute.
 */
namespace Sollenix.Ipc.Events
{
    using SolleNix.Utils.Ipc.Events;

    public class ServiceAnnoyancesSettingsChangedMessage : ServiceMessage
    {
        public ServiceAnnoyancesSettingsChangedMessage()
        {
        }
    }
}
