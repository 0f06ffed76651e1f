#region

using System;
using Sollenix.Filter.Parser;
using Sollenix.Filter.ParentalControl;
using Sollenix.Filter.Rules;

#endregion

namespace Sollenix.Filter.Http
{
    /// <summary>
    /// Web request filtered arguments
    /// </summary>
    public class FilteredRequestEventArgs : EventArgs
    {
        public FilteredRequestEventArgs(FilteringContext filteringContext, long bytesReceived, long bytesSent, string contentDisposition)
        {
            BytesReceived = bytesReceived;
            BytesSent = bytesSent;

            ContentDisposition = contentDisposition;

            FilteringContext = filteringContext;

            if (filteringContext.IsPageFiltered)
            {
                BytesSaved += TrafficCalculator.Calculate(filteringContext.FiredContentRules);
            }
            else
            {
                if (filteringContext.FiredJsFilteredByContentRule != null)
                {
                    BytesSaved += TrafficCalculator.Calculate(filteringContext.FiredJsFilteredByContentRule);
                }
            }
        }

        public FilteredRequestEventArgs(FilteringContext filteringContext, long bytesReceived, long bytesSent, Exception ex)
        {
            BytesReceived = bytesReceived;
            BytesSent = bytesSent;

            FilteringContext = filteringContext;

            Exception = ex;
            IsFilteringError = true;
        }

        /// <summary>
        /// If filtering error occurs flag is set to true
        /// </summary>
        public bool IsFilteringError { get; set; }

        /// <summary>
        /// Filtering context
        /// </summary>
        public FilteringContext FilteringContext { get; set; }

        /// <summary>
        /// Http Resposne Content Dispostion
        /// </summary>
        public string ContentDisposition { get; private set; }

        /// <summary>
        /// How many bytes were received from remote server
        /// </summary>
        public long BytesReceived { get; private set; }

        /// <summary>
        /// How many bytes were sent to remote server
        /// </summary>
        public long BytesSent { get; private set; }

        /// <summary>
        /// Optimized traffic (using content filtering rules)
        /// </summary>
        public long BytesSaved { get; private set; }

        /// <summary>
        /// Error that occured during filtering
        /// </summary>
        public Exception Exception { get; private set; }
    }
}
