using System.Diagnostics;

namespace SolleNix.Utils.Logging
{
    /// <summary>
    /// Level decides which messages a listener accepts; Flush is needed for buffered output to
    /// appear.
    /// </summary>
    public interface ITraceListener
    {
        /// <summary>
        /// Writes a message.
        /// </summary>
        /// <param name="message"> Message to write. </param>
        void WriteLine(string message);

        /// <summary>
        /// Flush buffered data to console or to file
        /// </summary>
        void Flush();

        TraceLevel Level { get; set; }
    }
}
