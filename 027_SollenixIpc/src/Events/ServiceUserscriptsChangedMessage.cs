using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    /// <summary>Уведомление об изменении юзерскриптов</summary>
    [DataContract]
    public class ServiceUserscriptsChangedMessage : ServiceToUIMessage
    {
    }
}
