/*
 * A persistable, serializable record with the same counters and columns as Statistics, mapped to
 * the statistics_summary table. Unlike Statistics, it is keyed by an integer id, and the date is
 * an ordinary start_date column. It has no + operator, so it cannot be combined the way daily
 * records are.
 */
using System;
using System.Runtime.Serialization;

using Sollenix.Commons.Orm;

namespace Sollenix.Domain.Stat
{
    [Table(TableName = "statistics_summary")]
    [DataContract]
    public class StatisticsSummary
    {
        /// <summary>
        /// Because the key is the integer id rather than the date, start_date carries no key
        /// constraint from these attributes.
        /// </summary>
        [DataMember, PrimaryKey(ColumnName = "id")]         // int
        public int Id { get; set; }
        
        [DataMember, Column(ColumnName = "start_date")]     // date
        public DateTime StartDate { get; set; }
        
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
        /// As in Statistics, the property name differs from the column; the explicit ColumnName
        /// decides the column.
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
    }
}
