using SolleNix.Utils.Ipc.Events;
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    /// <summary>Уведомление об изменении сетевых настроек</summary>
    [DataContract]
    public class ServiceNetworkSettingsChangedMessage : ServiceMessage
    {
    }
}
