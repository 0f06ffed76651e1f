using System.Runtime.Serialization;
using Sollenix.Commons.Model.FilteringLog;

namespace Sollenix.Service.Models.Model.FilteringLog
{
    /// <summary>
    /// Log record
    /// </summary>
    [DataContract]
    public class PostApplyLogRecord
    {
        /// <summary>
        /// Unique id (database identity)
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Rule request indentifier from caller process(npp plugin)
        /// </summary>
        /// <value>
        /// Long
        /// </value>
        [DataMember]
        public ulong RequestId { get; set; }

        /// <summary>
        /// The log record type.
        /// </summary>
        [DataMember]
        public LogRecordType Type { get; set; }

    }
}
