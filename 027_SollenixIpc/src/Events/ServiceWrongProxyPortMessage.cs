namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Сообщение отправляемое с сервиса в трей в случае, если порт, на котором слушает прокси отличается от порта прокси, указанного юзером в настройках
    /// </summary>
    [DataContract]
    public class ServiceWrongProxyPortMessage : ServiceToTrayMessage
    {
        [DataMember]
        public int Port { get; set; }
    }
}
