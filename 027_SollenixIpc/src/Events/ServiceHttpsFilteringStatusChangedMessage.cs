namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;
    using SolleNix.Utils.Ipc.Events;

    [DataContract]
    public class ServiceHttpsFilteringStatusChangedMessage : ServiceMessage
    {
        public ServiceHttpsFilteringStatusChangedMessage(string domain, bool isEnabled)
        {
            this.Domain = domain;
            this.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Домен для которого меняется состояние (включеание, выключание) HTTPS-фильтрации
        /// </summary>
        [DataMember]
        public string Domain { get; set; }

        /// <summary>
        /// Включена ли HTTPS фильтрация для данного URL
        /// </summary>
        [DataMember]
        public bool IsEnabled { get; set; }
    }
}
