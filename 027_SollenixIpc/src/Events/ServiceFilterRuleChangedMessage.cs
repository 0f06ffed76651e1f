/*
 * Tells UI clients that filter rules changed, identifying the affected subscription by its
 * FilterSubscriptionType.
 */
namespace Sollenix.Ipc.Events
{
    using Commons.Model.AdBlocker;
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceFilterRuleChangedMessage : ServiceToUIMessage
    {
        public ServiceFilterRuleChangedMessage(FilterSubscriptionType filterSubscriptionType)
        {
            // The type given here is the only payload; its public setter also allows it to be
            // replaced later.
            this.FilterSubscriptionType = filterSubscriptionType;
        }

        /// <summary>
        ///  Фильтр который был обновлен
        /// </summary>
        [DataMember]
        public FilterSubscriptionType FilterSubscriptionType { get; set; }
    }
}
