/*
 * Serializable settings with a single flag deciding whether unknown apps are filtered by default.
 */
using System.Runtime.Serialization;
using Sollenix.Commons.Utils;
using JetBrains.Annotations;

namespace Sollenix.Global.Model.Settings
{
    [DataContract]
    [PublicAPI]
    public class AppManagementSettings
    {
        [DataMember]
        public bool FilterUnknownAppsByDefault { get; set; }
    }
}
