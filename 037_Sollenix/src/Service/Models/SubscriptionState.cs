namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for SubscriptionState.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum SubscriptionState
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("SubscriptionState_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - active
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("SubscriptionState_active")]
        [global::System.Runtime.Serialization.EnumMember]
        Active = 1,

        /// <summary>
        /// 2 - past_due
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("SubscriptionState_past_due")]
        [global::System.Runtime.Serialization.EnumMember]
        PastDue = 2,

        /// <summary>
        /// 3 - paused
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("SubscriptionState_paused")]
        [global::System.Runtime.Serialization.EnumMember]
        Paused = 3,

        /// <summary>
        /// 4 - deleted
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("SubscriptionState_deleted")]
        [global::System.Runtime.Serialization.EnumMember]
        Deleted = 4,

        [global::Google.Protobuf.Reflection.OriginalName("SubscriptionState_not_purchased")]
        [global::System.Runtime.Serialization.EnumMember]
        NotPurchased = 5,

        [global::Google.Protobuf.Reflection.OriginalName("SubscriptionState_expired")]
        [global::System.Runtime.Serialization.EnumMember]
        Expired = 6,
    }
}
