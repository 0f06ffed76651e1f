/*
 * Tells clients which domains list changed, sending a single DomainsListType value as a data
 * contract.
 */
namespace Sollenix.Ipc.Events
{
    using SolleNix.Utils.Ipc.Events;
    using Global.Model.Domains;
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceDomainsListChangedMessage : ServiceMessage
    {
        [DataMember]
        public DomainsListType DomainsListType { get; set; }

        /// <summary>
        /// The list type is required at construction, although the public setter also allows it to
        /// change later.
        /// </summary>
        public ServiceDomainsListChangedMessage(DomainsListType domainsListType)
        {
            this.DomainsListType = domainsListType;
        }
    }
}
