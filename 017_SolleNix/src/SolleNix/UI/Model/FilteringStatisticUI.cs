namespace Sollenix.UI.Model
{
    #region

    using System;

    #endregion

    /// <summary>
    /// Counters for the settings statistics screen, all counted from StartDate; long keeps large
    /// running totals from overflowing.
    /// </summary>
    public class FilteringStatisticUI
    {
        /// <summary>
        /// Timestamp when we collect information
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// The total number of checked websites
        /// </summary>
        public long WebsitesChecked { get; set; }

        /// <summary>
        /// Amount of traffic saved due to blocked advertising and other unwanted content
        /// </summary>
        public long TrafficSaved { get; set; }

        /// <summary>
        /// The total number processed HTTP requests due to enabled Parental control
        /// </summary>
        public long RequestsByParentalControlChecked { get; set; }

        /// <summary>
        /// Total number of ads blocked
        /// </summary>
        public long AdsBlockedCount { get; set; }

        /// <summary>
        /// Total number of trackers blocked
        /// </summary>
        public long TrackersBlockedCount { get; set; }

        /// <summary>
        /// Total number of phishing websites blocked
        /// </summary>
        public long PhishingSitesBlockedCount { get; set; }

        /// <summary>
        /// Total number of adult requests blocked
        /// </summary>
        public long AdultRequestBlockedCount { get; set; }

        /// <summary>
        /// Total number of downloading executable files blocked
        /// </summary>
        public long DownloadingExecutableFilesBlocked { get; set; }

        /// <summary>
        /// Amount of URLs checked for malware
        /// </summary>
        public long UrlsChecked { get; set; }
    }
}
