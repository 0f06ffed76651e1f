using System.Runtime.Serialization;

namespace Sollenix.Global.Model.Statistics
{
    /// <summary>
    /// The stored (JSON) statistics settings; the service migrates them to Service.Models.StatisticsSettings
    /// and its statistics collectors run only while StatisticsEnabled is set.
    /// </summary>
    [DataContract]
    public class StatisticsSettings
    {
        [DataMember]
        public bool StatisticsEnabled { get; set; }
    }
}
