/*
 * Serializable bag of privacy options with value equality, reflective string output and cloning.
 * The options cover tracker and cookie blocking, browser API blocking, header, referrer,
 * user-agent and IP masking, Windows telemetry switches and an anti-DPI configuration. Equals and
 * GetHashCode walk the same member list in the same order, so the two stay consistent. Clone
 * copies the object memberwise and then replaces the two members that reference mutable objects,
 * so changing the clone's list or anti-DPI configuration does not reach the original.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Protobuf;
using SolleNix.Utils.Json;
using SolleNix.Utils.Workaround;
using JetBrains.Annotations;

namespace Sollenix.Global.Model.Settings
{
    [PublicAPI]
    [DataContract]
    public class StealthModeSettings : ICloneable
    {
        [DataMember]
        public bool BlockTrackers { get; set; }

        [DataMember]
        public bool BlockThirdPartyCookies { get; set; }

        /// <summary>
        /// Compared and hashed as a raw int; nothing here checks its range, so zero or negative
        /// values are kept as given.
        /// </summary>
        [DataMember]
        public int BlockThirdPartyCookiesPeriodMin { get; set; }

        [DataMember]
        public bool BlockFirstPartyCookies { get; set; }

        /// <summary>
        /// Like BlockThirdPartyCookiesPeriodMin, stored and compared without any range check.
        /// </summary>
        [DataMember]
        public int BlockFirstPartyCookiesMin { get; set; }

        [DataMember]
        public bool DisableThirdPartyCache { get; set; }

        [DataMember]
        public bool BlockWebRtc { get; set; }

        [DataMember]
        public bool PreventWebRtcIpLeak { get; set; }

        [DataMember]
        public bool BlockBrowserPushApi { get; set; }

        [DataMember]
        public bool BlockBrowserLocationApi { get; set; }

        /// <summary>
        /// Although obsolete, it still takes part in Equals and GetHashCode, so a leftover value
        /// changes equality until it is cleared.
        /// </summary>
        [DataMember]
        [Obsolete("Option moved to advanced settings, this property is left only for migration purposes")]
        public bool BlockBrowserFlash { get; set; }

        [DataMember]
        public bool RemoveXClientDataHeader { get; set; }

        /// <summary>
        /// Still compared and hashed, so a stale value left after migration keeps two otherwise
        /// identical settings unequal.
        /// </summary>
        [DataMember]
        [Obsolete("Use anti dpi configuration.")]
        public bool HideTlsSni { get; set; }

        [DataMember]
        public bool StripUrl { get; set; }

        [DataMember]
        public bool HideSearchQueries { get; set; }

        [DataMember]
        public bool SendDoNotTrackHeader { get; set; }

        [DataMember]
        public bool RemoveReferrerFromThirdPartyRequests { get; set; }

        [DataMember]
        public bool HideUserAgent { get; set; }

        /// <summary>
        /// May be null. Equals uses string ==, which is ordinal, and the hash maps null to 0, so
        /// null and an empty string count as different values.
        /// </summary>
        [DataMember]
        public string CustomUserAgent { get; set; }

        [DataMember]
        public string CustomReferrer { get; set; }

        [DataMember]
        public bool HideIp { get; set; }

        /// <summary>
        /// Kept as a plain string; nothing in this type checks that it holds a valid address.
        /// </summary>
        [DataMember]
        public string CustomIp { get; set; }

        [DataMember]
        public bool BlockThirdPartyAuthorization { get; set; }

        /// <summary>
        /// Left out of Equals and GetHashCode, so two settings differing only in this list compare
        /// equal; Clone still gives the copy its own list.
        /// </summary>
        [DataMember]
        [Obsolete("Now we use filter instead, property is left for migration from list to custom filter")]
        [TempWorkaround("Now we use filter instead, property is left for migration from list to custom filter")]
        public List<string> StrippedUrlParameters { get; set; }

        [DataMember]
        public bool DisableWindowsTelemetry { get; set; }

        [DataMember]
        public bool TurnOffAdvertisingId { get; set; }

        [DataMember]
        public bool DisableWindowsDefender { get; set; }

        [DataMember]
        public bool DisableWAPPushMessageRoutingService { get; set; }

        /// <summary>
        /// Not compared or hashed; only AntiDpiConfiguration takes part in equality.
        /// </summary>
        [DataMember]
        [Obsolete("Left for migration from 7.x versions, please use AntiDpiConfiguration")]
        public bool AntiDpiEnabled { get; set; }

        /// <summary>
        /// Compared with the static object.Equals, which treats two nulls as equal and otherwise
        /// calls the configuration's own Equals.
        /// </summary>
        [DataMember]
        public AntiDpiConfiguration AntiDpiConfiguration { get; set; }

        [DataMember]
        public bool DisableWindowsRecall { get; set; }

        /// <summary>
        /// Hands every public property, obsolete ones included, to
        /// StringBuilderUtils.AddPropertiesInfo, so a newly added property is passed along without
        /// editing this method.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            PropertyInfo[] properties = GetType().GetProperties();
            StringBuilderUtils.AddPropertiesInfo(sb, properties, this);

            return sb.ToString();
        }

        /// <summary>
        /// Strings compare ordinally and AntiDpiConfiguration compares by its own Equals. Two
        /// instances that differ only in a member not listed here compare equal.
        /// </summary>
        protected bool Equals(StealthModeSettings other)
        {
            return BlockTrackers == other.BlockTrackers &&
                   BlockThirdPartyCookies == other.BlockThirdPartyCookies &&
                   BlockThirdPartyCookiesPeriodMin == other.BlockThirdPartyCookiesPeriodMin &&
                   BlockFirstPartyCookies == other.BlockFirstPartyCookies &&
                   BlockFirstPartyCookiesMin == other.BlockFirstPartyCookiesMin &&
                   DisableThirdPartyCache == other.DisableThirdPartyCache &&
                   BlockWebRtc == other.BlockWebRtc &&
                   BlockBrowserPushApi == other.BlockBrowserPushApi &&
                   BlockBrowserLocationApi == other.BlockBrowserLocationApi &&
                   BlockBrowserFlash == other.BlockBrowserFlash &&
                   RemoveXClientDataHeader == other.RemoveXClientDataHeader &&
                   HideTlsSni == other.HideTlsSni &&
                   StripUrl == other.StripUrl &&
                   HideSearchQueries == other.HideSearchQueries &&
                   SendDoNotTrackHeader == other.SendDoNotTrackHeader &&
                   RemoveReferrerFromThirdPartyRequests == other.RemoveReferrerFromThirdPartyRequests &&
                   HideUserAgent == other.HideUserAgent &&
                   CustomUserAgent == other.CustomUserAgent &&
                   CustomReferrer == other.CustomReferrer &&
                   HideIp == other.HideIp &&
                   CustomIp == other.CustomIp &&
                   BlockThirdPartyAuthorization == other.BlockThirdPartyAuthorization &&
                   DisableWindowsTelemetry == other.DisableWindowsTelemetry &&
                   TurnOffAdvertisingId == other.TurnOffAdvertisingId &&
                   DisableWindowsDefender == other.DisableWindowsDefender &&
                   DisableWAPPushMessageRoutingService == other.DisableWAPPushMessageRoutingService &&
                   Equals(AntiDpiConfiguration, other.AntiDpiConfiguration) &&
                   DisableWindowsRecall == other.DisableWindowsRecall;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType()) return false;

            return Equals((StealthModeSettings) obj);
        }

        /// <summary>
        /// Folds the same members as Equals, in the same order: each step multiplies by 397 and
        /// XORs the next value. Bools contribute 1 or 0, ints their own value and null references
        /// 0. With BlockTrackers true and BlockThirdPartyCookies false, the first two steps give 1,
        /// then 1*397 ^ 0 = 397. A member hashed here must also be compared in Equals, or equal
        /// instances could hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            // Lets the repeated multiplication wrap around on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                var hashCode = BlockTrackers.GetHashCode();
                hashCode = (hashCode * 397) ^ BlockThirdPartyCookies.GetHashCode();
                hashCode = (hashCode * 397) ^ BlockThirdPartyCookiesPeriodMin;
                hashCode = (hashCode * 397) ^ BlockFirstPartyCookies.GetHashCode();
                hashCode = (hashCode * 397) ^ BlockFirstPartyCookiesMin;
                hashCode = (hashCode * 397) ^ DisableThirdPartyCache.GetHashCode();
                hashCode = (hashCode * 397) ^ BlockWebRtc.GetHashCode();
                hashCode = (hashCode * 397) ^ BlockBrowserPushApi.GetHashCode();
                hashCode = (hashCode * 397) ^ BlockBrowserLocationApi.GetHashCode();
                hashCode = (hashCode * 397) ^ BlockBrowserFlash.GetHashCode();
                hashCode = (hashCode * 397) ^ RemoveXClientDataHeader.GetHashCode();
                hashCode = (hashCode * 397) ^ HideTlsSni.GetHashCode();
                hashCode = (hashCode * 397) ^ StripUrl.GetHashCode();
                hashCode = (hashCode * 397) ^ HideSearchQueries.GetHashCode();
                hashCode = (hashCode * 397) ^ SendDoNotTrackHeader.GetHashCode();
                hashCode = (hashCode * 397) ^ RemoveReferrerFromThirdPartyRequests.GetHashCode();
                hashCode = (hashCode * 397) ^ HideUserAgent.GetHashCode();
                hashCode = (hashCode * 397) ^ (CustomUserAgent != null ? CustomUserAgent.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (CustomReferrer != null ? CustomReferrer.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ HideIp.GetHashCode();
                hashCode = (hashCode * 397) ^ (CustomIp != null ? CustomIp.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ BlockThirdPartyAuthorization.GetHashCode();
                hashCode = (hashCode * 397) ^ DisableWindowsTelemetry.GetHashCode();
                hashCode = (hashCode * 397) ^ TurnOffAdvertisingId.GetHashCode();
                hashCode = (hashCode * 397) ^ DisableWindowsDefender.GetHashCode();
                hashCode = (hashCode * 397) ^ DisableWAPPushMessageRoutingService.GetHashCode();
                hashCode = (hashCode * 397) ^ (AntiDpiConfiguration != null ? AntiDpiConfiguration.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ DisableWindowsRecall.GetHashCode();

                return hashCode;
            }
        }

        public object Clone()
        {
            // MemberwiseClone copies every value and string reference as is; only members pointing
            // at mutable objects need the replacements that follow.
            var settings = (StealthModeSettings) MemberwiseClone();
            // A new list lets the clone add or remove parameters without touching the original;
            // the strings inside are immutable and can be shared.
            settings.StrippedUrlParameters = StrippedUrlParameters == null
                ? null
                : new List<string>(StrippedUrlParameters);
            // Null stays null; otherwise the configuration's own Clone decides how deep the copy
            // goes.
            settings.AntiDpiConfiguration = AntiDpiConfiguration?.Clone();

            return settings;
        }
    }
}
