using SolleNix.Utils.Ipc.Events;
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    /// <summary>
    /// Сообщение о заблокированном опасном запросе
    /// </summary>
    [DataContract]
    public class ServiceUnsafeRequestBlockedMessage : ServiceMessage
    {
        /// <summary>
        /// URL запроса.
        /// </summary>
        [DataMember]
        public string RequestUrl { get; set; }

        [DataMember]
        public bool SafebrowsingHit { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceUnsafeRequestBlockedMessage"/> class.
        /// </summary>
        /// <param name="requestUrl">requestUrl.</param>
        public ServiceUnsafeRequestBlockedMessage(string requestUrl, bool safebrowsingHit)
        {
            this.RequestUrl = requestUrl;
            // Both values are carried together so a receiver can tell a safebrowsing hit from
            // other unsafe-request blocks for the same URL.
            this.SafebrowsingHit = safebrowsingHit;
        }
    }
}
