/*
 * Receives log lines one at a time, can flush output, and carries a settable LogLevel.
 */
namespace SolleNix.Utils.Adapters.Logging.TraceListeners
{
    public interface ITraceListener
    {
        void WriteLine(string message);
        void Flush();
        LogLevel Level { get; set; }
    }
}
