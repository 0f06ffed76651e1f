/*
 * Holds a push notification as a data contract. It is built empty for deserialization or copied
 * field by field from a PushNotificationDto. It carries its display text and size, an optional
 * time window, a days-left range and the license statuses and types it targets. Identity rests on
 * NotificationId alone, so Equals and GetHashCode make sets and dictionaries treat two copies with
 * the same id as one notification, whatever their other fields hold.
 */
using System;
using System.Runtime.Serialization;
using Sollenix.Commons.Backend.Dto;
using Sollenix.Commons.Model.License;

namespace Sollenix.Global.Model.Application
{
    [DataContract]
    public class PushNotification
    {
        public PushNotification() { }

        /// <summary>
        /// Copies every DTO field except Removed, which stays false. The DTO's DaysToExpireFrom and
        /// DaysToExpireTo go into DaysLeftStartInterval and DaysLeftEndInterval. A null DTO throws
        /// NullReferenceException on the first read.
        /// </summary>
        public PushNotification(PushNotificationDto pushNotificationDto)
        {
            NotificationId = pushNotificationDto.NotificationId;
            Title = pushNotificationDto.Title;
            DocumentHtml = pushNotificationDto.DocumentHtml;
            Width = pushNotificationDto.Width;
            Height = pushNotificationDto.Height;
            StartTime = pushNotificationDto.StartTime;
            EndTime = pushNotificationDto.EndTime;
            DaysLeftStartInterval = pushNotificationDto.DaysToExpireFrom;
            DaysLeftEndInterval = pushNotificationDto.DaysToExpireTo;
            LicenseStatuses = pushNotificationDto.LicenseStatuses;
            LicenseTypes = pushNotificationDto.LicenseTypes;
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

        /// <summary>
        /// Push notification will be shown for users with any of those statuses
        /// </summary>
        [DataMember]
        public LicenseStatus[] LicenseStatuses { get; set; }

        /// <summary>
        /// Push notification will be shown for users with any of those license types
        /// </summary>
        [DataMember]
        public LicenseType[] LicenseTypes { get; set; }

        [DataMember]
        public int? DaysLeftStartInterval { get; set; }

        [DataMember]
        public int? DaysLeftEndInterval { get; set; }

        [DataMember]
        public bool Removed { get; set; }

        /// <summary>
        /// Two notifications whose ids are both null count as equal, because string.Equals(null,
        /// null) is true.
        /// </summary>
        protected bool Equals(PushNotification other)
        {
            return string.Equals(NotificationId, other.NotificationId);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance even when the ids match.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((PushNotification)obj);
        }

        public override int GetHashCode()
        {
            // A null id hashes to 0, which agrees with Equals treating all null ids as equal.
            return NotificationId != null ? NotificationId.GetHashCode() : 0;
        }
    }
}
