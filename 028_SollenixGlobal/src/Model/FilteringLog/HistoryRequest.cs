namespace Sollenix.Global.Model.FilteringLog
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Sollenix.Commons.Network;
    using SolleNix.Utils.Network;

    /// <summary>
    /// Entry info for requests stored in persistent storage
    /// </summary>
    [DataContract]
    public class HistoryRequest
    {
        /// <summary>
        /// Gets or sets Url
        /// </summary>
        [DataMember]
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets content type
        /// </summary>
        [DataMember]
        public ContentType Type { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether request is third party
        /// </summary>
        [DataMember]
        public bool ThirdParty { get; set; }

        /// <summary>
        /// Gets or sets request rules
        /// </summary>
        [DataMember]
        public List<string> AppliedRules { get; set; }

        /// <summary>
        /// Gets or sets Http status code for replied request (or -1)
        /// </summary>
        [DataMember]
        public int ResponseStatus { get; set; }

        /// <summary>
        /// Gets or sets Pairs Http header name - header value
        /// </summary>
        [DataMember]
        public List<KeyValuePair<string, string>> HttpRequestHeaders { get; set; }

        /// <summary>
        /// Gets or sets Pairs Http headers for replied request
        /// </summary>
        [DataMember]
        public List<KeyValuePair<string, string>> HttpResponseHeaders { get; set; }

        /// <summary>
        /// Parameterless constructor leaves the rule and header lists null, so readers must handle
        /// a missing list as well as an empty one. ResponseStatus starts at 0, not -1, until it is
        /// set.
        /// </summary>
        public HistoryRequest()
        {
            // Do nothing
        }
    }
}
