namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;
    using SolleNix.Utils.Ipc.Events;

    /// <summary>
    /// Класс сообщения об включении/выключении правил фильтрации от расширений SolleNix Universal для браузеров
    /// </summary>
    [DataContract]
    public class ServiceBrowserApiFilterRuleChangedMessage : ServiceMessage
    {
        /// <summary>
        /// Для новых ключевых слов
        /// </summary>
        [DataMember]
        public string OldRuleText { get; set; }

        /// <summary>
        /// Для существующих, если нароче на кликнули по кнопочке блокировать, когда фильтрование отключено
        /// </summary>
        [DataMember]
        public string NewRuleText { get; set; }

        /// <summary>
        /// Для включения/выключения домена из кнопки в окне лога
        /// </summary>
        [DataMember]
        public string FilteringStatusChangedDomain { get; set; }

        /// <summary>
        /// Url для удаления правил
        /// </summary>
        [DataMember]
        public string UrlForRemovingRules { get; set; }
    }
}
