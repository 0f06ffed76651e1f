/*
 * Reasons a filtering restart is reported; the data-contract attributes serialize each reason by
 * member name.
 */
using System.Runtime.Serialization;

namespace Sollenix.Commons.Model.Application
{
    [DataContract]
    public enum RestartReason
    {
        /// <summary>
        /// Only this member has an explicit value, so every later member is numbered by position:
        /// DnsProtectionEnabled is 1 and FilteringShuttingDown is 17.
        /// </summary>
        [EnumMember]
        SettingsChanged = 0,

        [EnumMember]
        DnsProtectionEnabled,
        
        [EnumMember]
        DnsProtectionDisabled,

        [EnumMember]
        AdblockingEnabled,


        [EnumMember]
        TrackingProtectionEnabled,

        [EnumMember]
        AnnoyancesBlockingEnabled,

        [EnumMember]
        AdblockingDisabled,

        [EnumMember]
        TrackingProtectionDisabled,

        [EnumMember]
        AnnoyancesBlockingDisabled,

        /// <summary>
        /// Unknown is 9 by position, so adding a member above it shifts this number and every later
        /// one.
        /// </summary>
        [EnumMember]
        Unknown,

        [EnumMember]
        SomethingWentWrongAfterApplyingSettings,

        [EnumMember]
        AdapterNameWasNotFound,

        [EnumMember]
        FilteringNeedsToBeRestarted,

        [EnumMember]
        FilteringWasStoppedAutomatically,

        [EnumMember]
        FilteringDidntStart,

        [EnumMember]
        FilteringDidntStop,

        [EnumMember]
        AdapterBecameNotAvailable,

        [EnumMember]
        FilteringShuttingDown,
    }
}
