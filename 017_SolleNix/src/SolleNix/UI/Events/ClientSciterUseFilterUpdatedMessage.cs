/*
 * A ClientMessage that carries a FilterSubscriptionType; no constructor sets it, so the publisher
 * must assign FilterType.
 */
using Sollenix.Commons.Model.AdBlocker;

namespace Sollenix.UI.Events
{
    public class ClientSciterUseFilterUpdatedMessage : ClientMessage
    {
        public FilterSubscriptionType FilterType { get; set; }
    }
}
