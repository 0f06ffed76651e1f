/*
 * Reports a page's filtering state as a contract that both DataContract and Json.NET can
 * serialize, with JsonProperty attributes fixing the camel-case JSON names.
 */
namespace Sollenix.Global.BrowserExtensionHost
{
    using System.Runtime.Serialization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [DataContract]
    public class FilteringStateDto
    {
        [DataMember]
        [JsonProperty("isFilteringEnabled")]
        public bool IsFilteringEnabled { get; set; }

        [DataMember]
        [JsonProperty("isHttpsFilteringEnabled")]
        public bool IsHttpsFilteringEnabled { get; set; }

        [DataMember]
        [JsonProperty("isPageFilteredByUserFilter")]
        public bool IsPageFilteredByUserFilter { get; set; }

        [DataMember]
        [JsonProperty("blockedAdsCount")]
        public long BlockedAdsCount { get; set; }

        /// <summary>
        /// The JSON key is totalBlockedCount, which is not the camel-case form of the property
        /// name, so the two differ.
        /// </summary>
        [DataMember]
        [JsonProperty("totalBlockedCount")]
        public long TotalBlockedAdsCount { get; set; }

        [DataMember]
        [JsonProperty("originalCertIssuer")]
        public string OriginalCertIssuer { get; set; }

        /// <summary>
        /// StringEnumConverter writes the status as its enum member name rather than its number.
        /// </summary>
        [DataMember]
        [JsonProperty("originalCertStatus")]
        [JsonConverter(typeof(StringEnumConverter))]
        public CertificateStatus OriginalCertStatus { get; set; }
    }
}
