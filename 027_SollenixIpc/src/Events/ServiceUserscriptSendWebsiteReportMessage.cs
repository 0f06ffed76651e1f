namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains service event
    /// </summary>
    [DataContract]
    public class ServiceUserscriptSendWebsiteReportMessage : ServiceMessage
    {
        /// <summary>
        /// Constructs ServiceUserscriptSendWebsiteReportMessage instance
        /// </summary>
        public ServiceUserscriptSendWebsiteReportMessage(string pageUrl, string referrer, string userAgent)
        {
            // The data contract serializer skips this constructor when a message is received and
            // fills the DataMember setters directly, so any check added here would run only on the
            // sending side.
            this.PageUrl = pageUrl;
            this.Referrer = referrer;
            // Values are stored as given, null included, with no format check.
            this.UserAgent = userAgent;
        }
        
        /// <summary>
        /// Page to send report
        /// </summary>
        [DataMember]
        public string PageUrl { get; set; }

        /// <summary>
        /// Referrer url
        /// </summary>
        [DataMember]
        public string Referrer { get; set; }

        /// <summary>
        /// Client user agent
        /// </summary>
        [DataMember]
        public string UserAgent { get; set; }
    }
}
