using System;

namespace Sollenix.Service.Statistic.Entities
{
    /// <summary>
    /// Entity for mapping statistic record to database
    /// </summary>
    public class StatisticEntity
    {
        /// <summary>
        /// datetime of start statistic period
        /// </summary>
        public DateTime StatisticDateTime { get; set; }
        /// <summary>
        /// application uuid
        /// </summary>
        public string AppUid { get; set; }

        /// <summary>
        /// ID of domain local dictionary
        /// </summary>
        public uint DomainId { get; set; }

        /// <summary>
        /// ID of subdomain local dictionary
        /// </summary>
        public uint SubdomainId { get; set; }

        /// <summary>
        /// ID of company local dictionary
        /// </summary>
        public uint CompanyId { get; set; }

        /// <summary>
        /// count of downloaded bytes
        /// </summary>
        public ulong DownloadedBytes { get; set; }
        /// <summary>
        /// count of uploaded bytes
        /// </summary>
        public ulong UploadedBytes { get; set; }
        /// <summary>
        /// count of saved bytes
        /// </summary>
        public ulong SavedBytes { get; set; }

        /// <summary>
        /// count of ads request
        /// </summary>
        public ulong AdsRequests { get; set; }
        /// <summary>
        /// count of trackers requests
        /// </summary>
        public ulong TrackersRequests { get; set; }
        /// <summary>
        /// Total request count
        /// </summary>
        public ulong TotalRequests { get; set; }
    }
}
