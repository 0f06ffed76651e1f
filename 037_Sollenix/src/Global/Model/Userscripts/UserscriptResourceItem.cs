using System.Runtime.Serialization;

namespace Sollenix.Global.Model.Userscripts
{
    /// <summary>
    /// A userscript's @resource entry: its name and URL, and the downloaded content with its type
    /// (UserscriptMeta.Resource; filled by the service's userscript parser and state service).
    /// </summary>
    [DataContract]
    public class UserscriptResourceItem
    {
        public UserscriptResourceItem()
        {
        }

        public UserscriptResourceItem(string resourceName, string resourceUrl, string content, string contentType)
        {
            ResourceName = resourceName;
            ResourceUrl = resourceUrl;
            Content = content;
            ContentType = contentType;
        }

        [DataMember]
        public string ResourceName { get; set; }

        [DataMember]
        public string ResourceUrl { get; set; }

        [DataMember]
        public string Content { get; set; }

        [DataMember]
        public string ContentType { get; set; }
    }
}
