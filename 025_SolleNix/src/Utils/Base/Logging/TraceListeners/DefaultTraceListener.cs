/*
 * A no-op sink: WriteLine and Flush discard everything, so lines logged before a custom listener
 * is set are dropped.
 */
using System.Diagnostics;
using SolleNix.Utils.Base.Logging.TraceListeners;

namespace SolleNix.Utils.Base.Logging.TraceListeners;

internal class DefaultTraceListener: ITraceListener
{
    internal DefaultTraceListener()
    {
        Trace.AutoFlush = true;
    }
    public void WriteLine(string message)
    {
    }

    public void Flush()
    { }

    public LogLevel Level { get; set; }
}
