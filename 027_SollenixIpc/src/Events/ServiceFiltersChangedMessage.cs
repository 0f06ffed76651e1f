namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;
    using SolleNix.Utils.Ipc.Events;

    /// <summary>
    /// Фильтры изменились на сервере, необходимо обновления всех клиентов.
    /// </summary>
    [DataContract]
    public class ServiceFiltersChangedMessage : ServiceMessage
    {
        public ServiceFiltersChangedMessage()
        {
        }
    }
}
