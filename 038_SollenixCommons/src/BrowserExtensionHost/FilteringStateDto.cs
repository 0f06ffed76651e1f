using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sollenix.Commons.BrowserExtensionHost
{
    /// <summary>
    /// FilteringState data transfer object. Used to send info about status of site protection to browser extension.
    /// </summary>
    [DataContract]
    public class FilteringStateDto
    {
        /// <summary>
        /// Is main filtering enabled. If it's switched off, it doesn't make any sense to filter something.
        /// </summary>
        [DataMember]
        [JsonProperty("isFilteringEnabled")]
        public bool IsFilteringEnabled { get; set; }

        /// <summary>
        /// Is https filtering enabled.
        /// </summary>
        [DataMember]
        [JsonProperty("isHttpsFilteringEnabled")]
        public bool IsHttpsFilteringEnabled { get; set; }

        /// <summary>
        /// True, if selected site is protected, i.e. one of rules of our user filter applies.
        /// </summary>
        [DataMember]
        [JsonProperty("isPageFilteredByUserFilter")]
        public bool IsPageFilteredByUserFilter { get; set; }

        /// <summary>
        /// True, if we are able to change status of the selected site, i.e. if user has a permission to do that.
        /// </summary>
        [DataMember]
        [JsonProperty("canChangeFilteringStatus")]
        public bool CanChangeFilteringStatus { get; set; }

        /// <summary>
        /// Name of original server cert issuer
        /// </summary>
        [DataMember]
        [JsonProperty("originalCertIssuer")]
        public string OriginalCertIssuer { get; set; }

        /// <summary>
        /// Status of original server cert
        /// </summary>
        [DataMember]
        [JsonProperty("originalCertStatus")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public CertificateStatus OriginalCertStatus { get; set; }
    }
}
