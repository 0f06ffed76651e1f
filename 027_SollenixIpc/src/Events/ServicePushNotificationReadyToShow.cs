namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Сообщение отправляемое сервером в апи клиенты (UI), когда полученное oauth оповещение готово к показу.
    /// </summary>
    [DataContract]
    public class ServicePushNotificationReadyToShow : ServiceToUIMessage
    {
        public ServicePushNotificationReadyToShow() : base() { }
    }
}
