using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    /// <summary>Уведомление об изменении пресета Tracking protection</summary>
    [DataContract]
    public class ServiceTrackingProtectionPresetChangedMessage : ServiceToUIMessage
    {
    }
}
