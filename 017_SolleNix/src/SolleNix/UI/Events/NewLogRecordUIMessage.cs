/*
 * A ClientMessage that always hands subscribers a list of log records, however many records were
 * published.
 */
using System.Collections.Generic;
using Sollenix.UI.Model;

namespace Sollenix.UI.Events
{
    public class NewLogRecordUIMessage : ClientMessage
    {
        public List<LogRecordUI> NewRecords { get; set; }

        public NewLogRecordUIMessage(List<LogRecordUI> newRecords)
        {
            this.NewRecords = newRecords;
        }

        /// <summary>
        /// Wraps one record in a new one-element list, so subscribers handle both constructors the
        /// same way.
        /// </summary>
        public NewLogRecordUIMessage(LogRecordUI newRecord)
        {
            this.NewRecords = new List<LogRecordUI> { newRecord };
        }
    }
}
