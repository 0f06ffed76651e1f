/*
 * Declares no data members of its own, so receivers can tell it apart only by its type.
 */
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    [DataContract]
    public class ServiceSettingsReload : ServiceMessage
    {
    }
}
