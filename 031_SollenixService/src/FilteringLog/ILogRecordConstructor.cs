using Sollenix.Network.Messages;
using Sollenix.Service.Models.Model.FilteringLog;

namespace Sollenix.Service.FilteringLog
{
    /// <summary>
    /// Constructs logRecord in different cases
    /// </summary>
    public interface ILogRecordConstructor
    {
        /// <summary>
        /// Makes log record from KM RequestFilteredMessage
        /// </summary>
        /// <param name="message">Filtered message</param>
        /// <returns>Log record</returns>
        LogRecord CreateLogRecord(RequestFilteredMessage message);

        /// <summary>
        /// Makes log record from KM DnsRequestFilteredMessage
        /// </summary>
        /// <param name="message">Filtered message</param>
        /// <returns>Log record</returns>
        LogRecord CreateLogRecord(DnsRequestFilteredMessage message);
    }
}
