using SolleNix.Utils.Ipc.Events;
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    /// <summary>
    /// Class ServiceSettingsReloadMessage.
    /// </summary>
    [DataContract]
    public class ServiceSettingsReloadMessage : ServiceMessage
    {
    }
}
