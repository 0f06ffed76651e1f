/*
 * Data-contract model of a push notification: HTML content, size, an optional time window and
 * license filters, exposed to serializers through its DataMember properties. Neither constructor
 * sets anything, so values come from setters or deserialization. Any two objects compare equal and
 * share one hash code.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using Sollenix.Global.Backend.Dto;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.License;

namespace Sollenix.Global.Model.Application
{
    [DataContract]
    public class PushNotification
    {
        public PushNotification()
        {
        }

        /// <summary>
        /// Accepts a DTO but copies none of its fields.
        /// </summary>
        public PushNotification(PushNotificationDto pushNotificationDto)
        {
        }

        [DataMember]
        public string NotificationId { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string DocumentHtml { get; set; }

        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public int Height { get; set; }

        [DataMember]
        public DateTime? StartTime { get; set; }

        [DataMember]
        public DateTime? EndTime { get; set; }

        [DataMember]
        public LicenseStatus[] LicenseStatuses { get; set; }

        [DataMember]
        public LicenseType[] LicenseTypes { get; set; }

        [DataMember]
        public int? DaysLeftStartInterval { get; set; }

        [DataMember]
        public int? DaysLeftEndInterval { get; set; }

        [DataMember]
        public bool Removed { get; set; }

        protected bool Equals(PushNotification other)
        {
            return true;
        }

        public override bool Equals(object obj)
        {
            // True even for null or a non-PushNotification argument; the typed overload is never
            // called.
            return true;
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
