namespace SolleNix.Utils.Logging
{
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Trace listener. Calls <see cref="System.Diagnostics.Trace.WriteLine(string)" />.
    /// </summary>
    internal class DefaultTraceListener : ITraceListener
    {
        /// <summary>
        /// Only stored and returned here; WriteLine doesn't check it.
        /// </summary>
        private TraceLevel level;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DefaultTraceListener()
        {
        }

        /// <summary>
        ///     Writes the message
        /// </summary>
        /// <param name="message">Message to write</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteLine(string message)
        {
            // Goes to every listener registered with System.Diagnostics.Trace, not only to this
            // object.
            Trace.WriteLine(message);
        }

        /// <summary>
        ///     Flushes the Trace buffer
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Flush()
        {
            Trace.Flush();
        }

        /// <summary>
        ///     Sets log level
        /// </summary>
        public TraceLevel Level
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.level;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.level = value;
            }
        }
    }
}
