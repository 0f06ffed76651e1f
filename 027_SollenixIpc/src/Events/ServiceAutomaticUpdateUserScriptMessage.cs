/*
 * Carries the per-script results of an automatic userscript update from the service to its clients
 * as a data contract.
 */
namespace Sollenix.Ipc.Events
{
    using SolleNix.Utils.Ipc.Events;
    using Global.Model.Userscripts;
    using Service.Models.Model.Update;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceAutomaticUpdateUserScriptMessage : ServiceMessage
    {
        [DataMember]
        public List<UpdateResult<UserscriptInfo>> UpdatedUserScripts { get; private set; }

        public ServiceAutomaticUpdateUserScriptMessage(List<UpdateResult<UserscriptInfo>> updateResults)
        {
            // The list passed in is stored as is, and only this constructor assigns the private
            // setter.
            this.UpdatedUserScripts = updateResults;
        }
    }
}
