using System;

using TinyMessenger;

namespace Sollenix.Filter
{
    /// <summary>
    /// Message sends by filtering engine after filter request
    /// </summary>
    public class RequestFilteredMessage : ITinyMessage
    {
        /// <summary>
        /// Constructor. Creates message instance
        /// </summary>
        /// <param name="sender">Message sender</param>
        /// <param name="filteringContext">Filtering context instance</param>
        /// <param name="bytesReceived">Total bytes received</param>
        /// <param name="bytesSent">Total bytes sent</param>
        /// <param name="exception">Exception if it is thrown</param>
        public RequestFilteredMessage(object sender, FilteringContext filteringContext, long bytesReceived, long bytesSent, Exception exception = null)
        {
            // The byte counts are copied as plain values when the message is built, so later
            // traffic does not change them.
            Sender = sender;
            FilteringContext = filteringContext;
            BytesReceived = bytesReceived;
            BytesSent = bytesSent;
            // Null means filtering finished without an exception.
            Exception = exception;
        }

        /// <summary>
        /// Gets message source
        /// </summary>
        public object Sender { get; private set; }

        /// <summary>
        /// Filtering context
        /// </summary>
        public FilteringContext FilteringContext { set; get; }

        /// <summary>
        /// Bytes received during filtering
        /// </summary>
        public long BytesReceived { private set; get; }

        /// <summary>
        /// Bytes sent during filtering
        /// </summary>
        public long BytesSent { private set; get; }

        /// <summary>
        /// Exception thrown during filtering or null
        /// </summary>
        public Exception Exception { private set; get; }
    }
}
