namespace SolleNix.Utils.Logging.TraceListeners
{
    /// <summary>
    /// The base logger's file listener under the namespace the tools program imports.
    /// </summary>
    public class SimpleFileTraceListener : Base.Logging.TraceListeners.SimpleFileTraceListener
    {
        public SimpleFileTraceListener(string baseFileNameFormat, string location, int storeDays)
            : base(baseFileNameFormat, location, storeDays)
        {
        }
    }
}
