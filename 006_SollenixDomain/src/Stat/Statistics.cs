/*
 * A persistable, serializable record of per-day counters: page views, checked URLs, blocked ads,
 * phishing sites, executables and adult requests, plus inbound, outbound and saved bandwidth.
 * Attributes from Sollenix.Commons.Orm name the statistics table and its columns, with report_date
 * as the key, and DataMember marks every property for DataContract serialization. The + operator
 * combines two records counter by counter into a new record.
 */
using System;
using System.Runtime.Serialization;

using Sollenix.Commons.Orm;

namespace Sollenix.Domain.Stat
{
    [Table(TableName = "statistics")]
    [DataContract]
    public class Statistics
    {
        [DataMember, PrimaryKey(ColumnName = "report_date")]        // date
        public DateTime ReportDate { get; set; }
        
        [DataMember, Column(ColumnName = "page_views_count")]       
        public long PageViewsCount { get; set; }
        
        [DataMember, Column(ColumnName = "parental_control_page_views_count")]
        public long ParentalControlPageViewsCount { get; set; }
        
        [DataMember, Column(ColumnName = "urls_checked_count")]
        public long UrlsCheckedCount { get; set; }
        
        [DataMember, Column(ColumnName = "ads_blocked_count")]
        public long AdsBlockedCount { get; set; }

        [DataMember, Column(ColumnName = "phishing_sites_blocked_count")]
        public long PhishingSitesBlockedCount { get; set; }
        
        /// <summary>
        /// The property name differs from its column name; because ColumnName is given explicitly,
        /// renaming the property leaves the column mapping unchanged.
        /// </summary>
        [DataMember, Column(ColumnName = "adult_executable_blocked")]
        public long ExecutableBlocked { get; set; }
        
        [DataMember, Column(ColumnName = "adult_requests_blocked")]
        public long AdultRequestBlocked { get; set; }
        
        [DataMember, Column(ColumnName = "bandwidth_in")]
        public long BandwidthIn { get; set; }
        
        [DataMember, Column(ColumnName = "bandwidth_out")]
        public long BandwidthOut { get; set; }
        
        [DataMember, Column(ColumnName = "bandwidth_saved")]
        public long BandwidthSaved { get; set; }

        /// <summary>
        /// Neither operand is modified, since a new record is filled and returned; a null operand
        /// throws when its members are read.
        /// </summary>
        public static Statistics operator +(Statistics c1, Statistics c2)
        {
            var result = new Statistics();

            result.AdsBlockedCount = c1.AdsBlockedCount + c2.AdsBlockedCount;
            result.AdultRequestBlocked = c1.AdultRequestBlocked + c2.AdultRequestBlocked;
            result.BandwidthIn = c1.BandwidthIn + c2.BandwidthIn;
            result.BandwidthOut = c1.BandwidthOut + c2.BandwidthOut;
            result.BandwidthSaved = c1.BandwidthSaved + c2.BandwidthSaved;
            result.ExecutableBlocked = c1.ExecutableBlocked + c2.ExecutableBlocked;
            result.PageViewsCount = c1.PageViewsCount + c2.PageViewsCount;
            result.ParentalControlPageViewsCount = c1.ParentalControlPageViewsCount + c2.ParentalControlPageViewsCount;
            result.PhishingSitesBlockedCount = c1.PhishingSitesBlockedCount + c2.PhishingSitesBlockedCount;
            // The date is the only field that is not summed: the left operand's date is kept, so a
            // + b carries a's date and b + a carries b's. For example, records for two days with
            // 10 and 5 page views add up to 15 page views, dated with the first record's day.
            result.ReportDate = c1.ReportDate;
            result.UrlsCheckedCount = c1.UrlsCheckedCount + c2.UrlsCheckedCount;

            return result;
        }
    }
}
