/*
 * The sink Logger writes formatted lines to, flushes, and passes its level.
 */
namespace SolleNix.Utils.Base.Logging.TraceListeners;

public interface ITraceListener
{
    void WriteLine(string message);
    void Flush();
    LogLevel Level { get; set; }
}
