/*
 * Writes each log line to the console, choosing a color from the line's leading level word.
 */
namespace SolleNix.Utils.Logging.TraceListeners
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Writes log lines to the console, errors in red and warnings in yellow.
    /// </summary>
    public class ColoredConsoleTraceListener : ITraceListener
    {
        private static readonly object Sync = new object();

        public TraceLevel Level { get; set; } = TraceLevel.Verbose;

        public void WriteLine(string message)
        {
            // The lock is static, so all instances share it. Without it, another thread could
            // change the color between setting and restoring it.
            lock (Sync)
            {
                var color = Console.ForegroundColor;
                // Case-sensitive prefix check: "ERROR x" is red but "Error x" stays uncolored, and
                // "WARNING" still matches "WARN".
                if (message.StartsWith("ERROR", StringComparison.Ordinal) || message.StartsWith("FATAL", StringComparison.Ordinal))
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                }
                else if (message.StartsWith("WARN", StringComparison.Ordinal))
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                }

                Console.WriteLine(message);
                // Restores the color read before writing, so one line's color does not carry over
                // to later console output.
                Console.ForegroundColor = color;
            }
        }

        public void Flush()
        {
            Console.Out.Flush();
        }
    }
}
