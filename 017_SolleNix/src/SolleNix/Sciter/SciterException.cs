namespace SolleNix.CrashReporter.Exceptions
{
    using System;

    /// <summary>
    /// An exception the Sciter UI scripts reported (InternalService.HandleException): the crash
    /// report carries the script's message and stack trace.
    /// </summary>
    public class SciterException : Exception
    {
        private readonly string m_StackTrace;

        public SciterException(string message, string stackTrace) : base(message)
        {
            m_StackTrace = stackTrace;
        }

        public override string StackTrace => m_StackTrace;
    }
}
