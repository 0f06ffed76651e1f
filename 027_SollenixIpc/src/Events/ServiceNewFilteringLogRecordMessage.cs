using Sollenix.Service.Models.Model.FilteringLog;
using SolleNix.Utils.Ipc.Events;
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{

    /// <summary>Сообщение о новой записи в логе</summary>
    [DataContract]
    public class ServiceNewFilteringLogRecordMessage : ServiceMessage
    {
        /// <summary>
        /// Gets the new record.
        /// </summary>
        [DataMember]
        public LogRecord NewRecord { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceNewFilteringLogRecordMessage"/> class.
        /// </summary>
        /// <param name="newRecord">The new record.</param>
        public ServiceNewFilteringLogRecordMessage(LogRecord newRecord)
        {
            // The setter is private, so the record can be set only here or by the DataContract
            // serializer when the message is read back.
            this.NewRecord = newRecord;
        }
    }
}
