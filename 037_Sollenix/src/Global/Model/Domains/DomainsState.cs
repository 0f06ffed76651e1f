using System.Runtime.Serialization;
using Sollenix.Global.Model.Protobuf;

namespace Sollenix.Global.Model.Domains
{
    /// <summary>
    /// One page of a domains list as the service returns it (DomainsListService) and the UI maps it to its
    /// view state: the page, the page count, the enabled domains in the whole list and the page's domains.
    /// </summary>
    [DataContract]
    public class DomainsState
    {
        [DataMember]
        public uint CurrentPage { get; set; }

        [DataMember]
        public uint TotalPageCount { get; set; }

        [DataMember]
        public uint TotalEnabledDomainsCount { get; set; }

        [DataMember]
        public DomainsList CurrentDomainsList { get; set; }
    }
}
