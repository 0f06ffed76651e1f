using System;
using Newtonsoft.Json;
using SharpRaven.Data;
using SolleNix.CrashReporter;

namespace Sollenix.Commons.Crash
{
    /// <summary>
    /// Dto representing exception's info, that will be sent via the raven-csharp client(SharpRaven dependency). 
    /// Needed to provide crash attributes into sentry event.
    /// https://docs.sentry.io/clientdev/attributes/?platform=csharp
    /// </summary>
    public class CrashInfo
    {
        [JsonConstructor]
        public CrashInfo()
        {
            
        }

        public CrashInfo(Exception exception, CrashType crashType, CrashAttributes attributes)
        {
            Exception = exception;
            SentryException = new SentryException(exception);
            CrashType = crashType;
            Attributes = attributes;
        }

        public CrashType CrashType { get; set; }
        /// <summary>
        /// The constructor never sets this, so it stays null unless a caller sets it.
        /// </summary>
        public string MiniDumpFile { get; set; }
        public Exception Exception { get; set; }
        public SentryException SentryException { get; set; }
        public CrashAttributes Attributes { get; set; }

        public override string ToString()
        {
            // Throws NullReferenceException when Exception is null, for example after the
            // constructor without parameters.
            return $"Exception {Exception.Message} with the crash type {CrashType.ToString()}";
        }
    }
}
