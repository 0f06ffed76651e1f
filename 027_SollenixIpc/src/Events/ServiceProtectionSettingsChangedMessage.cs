using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    /// <summary>Уведомление об изменении настроек защиты</summary>
    [DataContract]
    public class ServiceProtectionSettingsChangedMessage : ServiceToUIMessage
    {
    }
}
