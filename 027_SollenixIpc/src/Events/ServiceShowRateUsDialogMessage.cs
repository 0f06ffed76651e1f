using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    /// <summary>
    /// Сообщение об открытии диалога Rate Us
    /// </summary>    
    [DataContract]
    public class ServiceShowRateUsDialogMessage : ServiceToUIMessage
    {
    }
}
