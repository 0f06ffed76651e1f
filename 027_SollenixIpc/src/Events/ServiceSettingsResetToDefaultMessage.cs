using SolleNix.Utils.Ipc.Events;
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    /// <summary>Уведомление  о сбросе настроек</summary>
    [DataContract]
    public class ServiceSettingsResetToDefaultMessage : ServiceMessage
    {
    }
}
