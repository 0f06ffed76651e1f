/*
 * Carries a website report URL and the user agent string to clients as data members.
 */
namespace Sollenix.Ipc.Events
{
    using SolleNix.Utils.Ipc.Events;
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceSendWebsiteReportMessage : ServiceMessage
    {
        /// <summary>
        /// Both values are copied into public settable properties without any checks.
        /// </summary>
        public ServiceSendWebsiteReportMessage(string reportUrl, string userAgent)
        {
            this.ReportUrl = reportUrl;
            this.UserAgent = userAgent;
        }

        [DataMember]
        public string ReportUrl { get; set; }
        [DataMember]
        public string UserAgent { get; set; }
    }
}
