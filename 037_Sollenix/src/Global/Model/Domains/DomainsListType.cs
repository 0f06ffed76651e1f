namespace Sollenix.Global.Model.Domains
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enumeration of domains lists types in settings
    /// </summary>
    public enum DomainsListType : uint
    {
        /// <summary>
        /// Allow list
        /// </summary>
        [EnumMember]
        AdblockingAllowList,

        /// <summary>
        /// Parental Control BlockList
        /// </summary>
        [EnumMember]
        ParentalControlBlockList,

        /// <summary>
        /// Parental Control Include list
        /// </summary>
        [EnumMember]
        ParentalControlAllowList,

        /// <summary>
        /// HTTPS filter exclusions
        /// </summary>
        [EnumMember]
        HttpsExclusions,

        /// <summary>
        /// Extended Validation exclusion list
        /// </summary>
        [EnumMember]
        EvExclusions,

        /// <summary>
        /// TrackingProtection includes list
        /// </summary>
        [EnumMember]
        TrackingProtectionAllowList = 7
    }
}
