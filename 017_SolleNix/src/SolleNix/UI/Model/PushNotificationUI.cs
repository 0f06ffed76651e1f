using Sollenix.Commons.Model.License;
using System;

namespace Sollenix.UI.Model
{
    /// <summary>
    /// The model class for UI communication purposes
    /// </summary>
    public class PushNotificationUI
    {
        /// <summary>
        /// Gets or sets an ID of the notification
        /// </summary>
        public string NotificationId { get; set; }

        /// <summary>
        /// Gets or sets a title of the notification
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets an HTML document of the notification
        /// </summary>
        public string DocumentHtml { get; set; }

        /// <summary>
        /// Gets or sets a Width of the template document
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets a Height of the template document
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets a Start time for push notification
        /// </summary>
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// Gets or sets an End time for push notification
        /// </summary>
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// Gets or sets a license statuses for which need to show notification
        /// </summary>
        public LicenseStatus[] LicenseStatuses { get; set; }

        /// <summary>
        /// Gets or sets a license types for which need to show notification
        /// </summary>
        public LicenseType[] LicenseTypes { get; set; }

        /// <summary>
        /// Gets or sets the number of days before the license expires for the start of the notification display
        /// </summary>
        public int? DaysLeftStartInterval { get; set; }

        /// <summary>
        /// Gets or sets the number of days before the license expires for the end of the notification display
        /// </summary>
        public int? DaysLeftEndInterval { get; set; }

        /// <summary>
        /// Flag removed notification
        /// </summary>
        public bool Removed { get; set; }
    }
}
