/*
 * Plain data-contract records for traffic statistics, with no logic of their own. Traffic is the
 * shared set of request counters. ApplicationStatistic, MultiApplicationStatistic,
 * CompanyStatistics and DomainStatistics each pair one entity with its own Traffic. Statistics
 * gathers one selected application, multi-application, company, domain or subdomain, together with
 * lists of per-entity statistics, byte totals in DataUsage and a separate DNS Traffic. Which
 * properties are filled is decided by the code that builds these objects.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sollenix.Global.Model.Protobuf;
using SolleNix.Utils.Workaround;

namespace Sollenix.Service.Models.Model.Statistics
{
    using ApplicationCategory = Sollenix.Global.Model.Protobuf.ApplicationCategory;
    /// <summary>
    /// The protobuf Application type is written with its full namespace. Only the
    /// ApplicationCategory alias is declared for this namespace.
    /// </summary>
    [DataContract]
    public class ApplicationStatistic
    {
        [DataMember]
        public Sollenix.Global.Model.Protobuf.Application Application { get; set; }

        [DataMember]
        public Traffic Traffic { get; set; }
    }

    /// <summary>
    /// Data-contract serialization only includes members marked DataMember, so any new property
    /// here needs that attribute as well.
    /// </summary>
    [DataContract]
    public class Company
    {
        [DataMember]
        public string Uid { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Icon { get; set; }
    }

    [DataContract]
    public class CompanyStatistics
    {
        [DataMember]
        public Company Company { get; set; }

        [DataMember]
        public Traffic Traffic { get; set; }

        /// <summary>
        /// This count is an int, while the counters in Traffic and DataUsage are ulong.
        /// </summary>
        [DataMember]
        public int DomainsCount { get; set; }
    }

    /// <summary>
    /// The byte totals are unsigned 64-bit values, so they can never be negative.
    /// </summary>
    [DataContract]
    public class DataUsage
    {
        [DataMember]
        public ulong DownloadedBytes { get; set; }

        [DataMember]
        public ulong UploadedBytes { get; set; }

        [DataMember]
        public ulong SavedBytes { get; set; }
    }

    [DataContract]
    public class DomainStatistics
    {
        [DataMember]
        public string DomainName { get; set; }

        [DataMember]
        public Traffic Traffic { get; set; }
    }

    [DataContract]
    public class MultiApplication
    {
        [DataMember]
        public string Uid { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Icon { get; set; }

        [DataMember]
        public ApplicationCategory Category { get; set; }

        [DataMember]
        public bool Removed { get; set; }

        /// <summary>
        /// The TempWorkaround attribute marks this field as a temporary way to tell whether an app
        /// belongs to a multi-application.
        /// </summary>
        [DataMember]
        [TempWorkaround("Temporary way to determine if app belongs to multi app, will be reworked in AG-34377")]
        public string Executable { get; set; }
    }

    [DataContract]
    public class MultiApplicationStatistic
    {
        [DataMember]
        public MultiApplication MultiApplication { get; set; }

        [DataMember]
        public Traffic Traffic { get; set; }

        [DataMember]
        public int ApplicationsCount { get; set; }
    }

    [DataContract]
    public class Statistics
    {
        [DataMember]
        public Traffic Traffic { get; set; }

        [DataMember]
        public Sollenix.Global.Model.Protobuf.Application ApplicationData { get; set; }

        [DataMember]
        public MultiApplication MultiApplicationData { get; set; }

        /// <summary>
        /// Each list stays null unless the builder assigns one, so readers should check for null
        /// before enumerating.
        /// </summary>
        [DataMember]
        public List<ApplicationStatistic> ApplicationsStatistics { get; set; }

        [DataMember]
        public List<MultiApplicationStatistic> MultiApplicationsStatistics { get; set; }

        [DataMember]
        public Company CompanyData { get; set; }

        [DataMember]
        public List<CompanyStatistics> CompaniesStatistics { get; set; }

        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public List<DomainStatistics> DomainsStatistics { get; set; }

        [DataMember]
        public string Subdomain { get; set; }

        [DataMember]
        public List<DomainStatistics> SubDomainsStatistics { get; set; }

        [DataMember]
        public DataUsage DataUsage { get; set; }

        /// <summary>
        /// DNS requests use the same Traffic shape but are kept separate from the main Traffic
        /// property.
        /// </summary>
        [DataMember]
        public Traffic DnsTraffic { get; set; }
    }

    /// <summary>
    /// Nothing here ties AdsRequests or TrackersRequests to TotalRequests. Any rule such as ads
    /// plus trackers being no more than the total has to be kept by the code that fills these
    /// values.
    /// </summary>
    [DataContract]
    public class Traffic
    {
        [DataMember]
        public ulong AdsRequests { get; set; }

        [DataMember]
        public ulong TrackersRequests { get; set; }

        [DataMember]
        public ulong TotalRequests { get; set; }
    }
}
