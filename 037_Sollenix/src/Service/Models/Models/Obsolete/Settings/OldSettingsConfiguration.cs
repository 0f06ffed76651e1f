/*
 * Carries a settings layout under an obsolete namespace: filter subscriptions with their groups
 * and rules, per-type subscription settings, and two maps from an integer key to lists of
 * subscription types for default common and experimental filters.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sollenix.Commons.Model.AdBlocker;

namespace Sollenix.Service.Models.Models.Obsolete.Settings
{
    [DataContract]
    public class OldSettingsConfiguration
    {
        [DataMember]
        public List<FilterSubscription> FilterSubscriptions { get; set; }

        /// <summary>
        /// Keyed by subscription type, so each type holds at most one settings entry.
        /// </summary>
        [DataMember]
        public Dictionary<FilterSubscriptionType, FilterSubscriptionSettings> FilterSubscriptionSettings { get; set; }

        [DataMember]
        public List<FilterSubscriptionGroup> FilterSubscriptionGroups { get; set; }

        [DataMember]
        public List<FilterSubscriptionRules> FilterSubscriptionRules { get; set; }

        [DataMember]
        public Dictionary<int, List<FilterSubscriptionType>> DefaultCommonFiltersSubscription { get; set; }

        [DataMember]
        public Dictionary<int, List<FilterSubscriptionType>> DefaultExperimentalFiltersSubscription { get; set; }
    }
}
