/*
 * Carries a page URL, a referrer and a user agent, all three filled by the constructor and each
 * serialized as a data member.
 */
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    [DataContract]
    public class ServiceUserscriptSendWebsiteReport : ServiceMessage
    {
        /// <summary>
        /// Assigns the three strings as given, without checks, so any of them may be null.
        /// </summary>
        public ServiceUserscriptSendWebsiteReport(string pageUrl, string referrer, string userAgent)
        {
            PageUrl = pageUrl;
            Referrer = referrer;
            UserAgent = userAgent;
        }

        [DataMember]
        public string PageUrl { get; set; }

        [DataMember]
        public string Referrer { get; set; }

        [DataMember]
        public string UserAgent { get; set; }
    }
}
