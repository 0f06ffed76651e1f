/*
 * Holds the protection toggles as a serializable data contract. Every flag defaults to true, and
 * the nested parental control and stealth mode settings stay null until assigned. ToString renders
 * the object as JSON.
 */
using System;
using System.Runtime.Serialization;


namespace Sollenix.Global.Model.Settings
{
    [DataContract]
    public class ProtectionSettings
    {
        [DataMember]
        public bool IsAdBlockerEnabled { get; set; } = true;


        [DataMember]
        public bool IsBrowsingSecurityEnabled { get; set; } = true;


        [DataMember]
        public bool IsParentalControlEnabled { get; set; } = true;


        [DataMember]
        public bool IsExtensionsEnabled { get; set; } = true;


        [DataMember]
        public bool IsStealthModeEnabled { get; set; } = true;


#pragma warning disable 612
        /// <summary>
        /// Nullable and null by default, so an unset legacy value can be told apart from false;
        /// IsLanguagesFiltersAutoDetectionEnabled holds the current setting.
        /// </summary>
        [DataMember]
        [Obsolete("Please use IsLanguagesFiltersAutoDetectionEnabled property instead")]
        public bool? IsFiltersAutoDetectEnabled { get; set; } = null;
#pragma warning restore 612

        [DataMember]
        public bool IsLanguagesFiltersAutoDetectionEnabled { get; set; } = true;


        [DataMember]
        public bool IsAbpFiltersDetectionEnabled { get; set; } = true;


        [DataMember]
        public bool IsPopupNotificationsEnabled { get; set; } = true;

        
        [DataMember]
        public bool IsSoundNotificationsEnabled { get; set; } = true;
        
        
        [DataMember]
        public bool IsAnonymousStatisticEnabled { get; set; } = true;


        /// <summary>
        /// Left null by default, so callers must check before reading the nested settings.
        /// </summary>
        [DataMember]
        public ParentalControlSettings ParentalControlSettings { get; set; } = null;


        [DataMember]
        public StealthModeSettings StealthModeSettings { get; set; } = null;


        public override string ToString()
        {
            // Newtonsoft.Json honours DataContract and DataMember, so the output covers the same
            // members, and null nested settings appear as null.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
