namespace Sollenix.Ipc.Events
{
    using SolleNix.Utils.Ipc.Events;
    using System.Runtime.Serialization;

    /// <summary>
    /// Событие было добавлено, потому что обработчики события OnDisconnected вызываются ДО StopService.
    /// Поэтому при закрытии приложения вызывается отправка сообщения на несушествующий сервис клиентам, что заканчивается вылетом.
    /// </summary>
    [DataContract]
    public class ServiceStoppedMessage : ServiceMessage
    {
        public ServiceStoppedMessage() : base()
        {
        }
    }
}
