using System.Runtime.Serialization;
using Sollenix.Commons.Model.Application;

namespace Sollenix.Service.Models.Model.Application
{
    [DataContract]
    public class ProtectionStateInfo
    {
        /// <summary>
        /// Gets or sets the value, which describes current protection ability
        /// </summary>
        [DataMember]
        public ProtectionState ProtectionState { get; set; }

        /// <summary>
        /// Gets or sets the value, which describes reason of QualityReducedProtection state
        /// </summary>
        [DataMember]
        public RestartReason? RestartReason { get; set; }
    }
}
