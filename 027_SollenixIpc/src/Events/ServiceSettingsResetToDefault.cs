/*
 * Adds no data members, so any payload comes only from ServiceMessage.
 */
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    [DataContract]
    public class ServiceSettingsResetToDefault : ServiceMessage
    {
    }
}
