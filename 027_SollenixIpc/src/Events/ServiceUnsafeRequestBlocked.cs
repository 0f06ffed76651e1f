/*
 * Carries a list name and a request URL, which the constructor sets and which are serialized as
 * data members.
 */
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    [DataContract]
    public class ServiceUnsafeRequestBlocked : ServiceMessage
    {
        [DataMember]
        public string ListName { get; set; }

        [DataMember]
        public string RequestUrl { get; set; }

        /// <summary>
        /// Stores both strings as given, null included, without any checks.
        /// </summary>
        public ServiceUnsafeRequestBlocked(string listName, string requestUrl)
        {
            ListName = listName;
            RequestUrl = requestUrl;
        }
    }
}
