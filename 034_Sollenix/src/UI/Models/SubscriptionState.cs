/*
 * Protobuf enum of subscription states, from Active through PastDue, Paused, Deleted and Expired,
 * plus NotPurchased.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum SubscriptionState {
      [pbr::OriginalName("SubscriptionState_unknown")] Unknown = 0,
      [pbr::OriginalName("SubscriptionState_active")] Active = 1,
      [pbr::OriginalName("SubscriptionState_past_due")] PastDue = 2,
      [pbr::OriginalName("SubscriptionState_paused")] Paused = 3,
      [pbr::OriginalName("SubscriptionState_deleted")] Deleted = 4,
      /// <summary>
      /// NotPurchased is an explicit value at 5, separate from Unknown at zero, which is what an
      /// unset field gives.
      /// </summary>
      [pbr::OriginalName("SubscriptionState_not_purchased")] NotPurchased = 5,
      [pbr::OriginalName("SubscriptionState_expired")] Expired = 6,
    }
}
