/*
 * Carries a notification for the user as read from JSON: its HTML content and window size, an
 * optional time window, and the license conditions that pick which users should get it.
 */
namespace Sollenix.Commons.Backend.Dto
{
    using System;

    using SolleNix.Utils.Json;
    using Sollenix.Commons.Json;

    using Sollenix.Commons.Model.License;

    using Newtonsoft.Json;

    /// <summary>
    /// DTO of notification to user
    /// </summary>
    public class PushNotificationDto
    {
        [JsonProperty("notificationID")]
        public string NotificationId { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("documentHtml")]
        public string DocumentHtml { get; set; }
        [JsonProperty("width")]
        public int Width { get; set; }
        [JsonProperty("height")]
        public int Height { get; set; }
        /// <summary>
        /// Start and end times go through EpochMillisecondsToDatetimeConverter rather than the
        /// default DateTime handling, and both are nullable.
        /// </summary>
        [JsonProperty("startTime")]
        [JsonConverter(typeof(EpochMillisecondsToDatetimeConverter))]
        public DateTime? StartTime { get; set; }
        [JsonProperty("endTime")]
        [JsonConverter(typeof(EpochMillisecondsToDatetimeConverter))]
        public DateTime? EndTime { get; set; }
        /// <summary>
        /// The JSON key is statuses, but the values are read as an array of the LicenseStatus model
        /// type.
        /// </summary>
        [JsonProperty("statuses")]
        public LicenseStatus[] LicenseStatuses { get; set; }
        [JsonProperty("licenseTypes")]
        public LicenseType[] LicenseTypes { get; set; }
        /// <summary>
        /// Both ends of the days-to-expire range are nullable, so either bound may be missing.
        /// </summary>
        [JsonProperty("daysToExpireFrom")]
        public int? DaysToExpireFrom { get; set; }
        [JsonProperty("daysToExpireTo")]
        public int? DaysToExpireTo { get; set; }
    }
}
