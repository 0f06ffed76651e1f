/*
 * Carries the per-subscription results of an automatic filter update from the service to its
 * clients as a data contract.
 */
namespace Sollenix.Ipc.Events
{
    using SolleNix.Utils.Ipc.Events;
    using Commons.Model.AdBlocker;
    using Service.Models.Model.Update;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceAutomaticUpdateFilterMessage : ServiceMessage
    {
        public ServiceAutomaticUpdateFilterMessage(List<UpdateResult<FilterSubscription>> updatedList)
        {
            // The caller's list reference is stored as is, and only this constructor assigns it.
            this.UpdatedFilters = updatedList;
        }

        [DataMember]
        public List<UpdateResult<FilterSubscription>> UpdatedFilters { get; private set; }
    }
}
