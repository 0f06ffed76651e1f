namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    using Sollenix.Ipc.Events.SciterMappingReferredEvents;

    /// <summary>
    /// Сообщение для обоих клиентов и трея. Отправляется при изменении состояния выключения фильтрованного приложения
    /// </summary>
    [DataContract]
    public class ServiceApplicationStateChangedMessage : SciterMapMessage<ServiceApplicationStateChangedMessage>
    {
        public ServiceApplicationStateChangedMessage()
            : base()
        {
        }
    }
}
