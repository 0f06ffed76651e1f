/*
 * Carries one crash event. The exception, optional message and optional fingerprint are fixed at
 * construction. The remaining settable fields are filled by CrashReporter and copied into the
 * outgoing packet by ExtendedRavenClient.
 */
using System;
using System.Collections.Generic;
using SharpRaven.Data;

namespace Sollenix.Burn.Crash
{
    public class CrashInfo
    {
        /// <summary>
        /// Fingerprint and message may be null. CreateJsonPacket adds a message only when it is
        /// non-empty.
        /// </summary>
        public CrashInfo(Exception exception, string[] fingerprint = null, string message = null)
        {
            Exception = exception;
            Fingerprint = fingerprint;
            Message = message;
        }

        public Exception Exception { get; private set; }

        public string Message { get; private set; }

        #region Sentry Reporting Attributes

        public string EventId { get; set; }

        public SentryUser User { get; set; }

        /// <summary>
        /// Kept as a string. CrashReporter writes it in the sortable "s" format and
        /// CreateJsonPacket parses it back with DateTime.Parse.
        /// </summary>
        public string Timestamp { get; set; }

        public string Logger { get; set; }

        public string Platform { get; set; }

        public string Level { get; set; }

        public string Release { get; set; }

        public string ServerName { get; set; }

        public Dictionary<string, string> Tags { get; set; }

        public string[] Fingerprint { get; private set; }

        public Dictionary<string, string> Sdk { get; set; }

        public Dictionary<string, string> Extra { get; set; }

        #endregion

        public override string ToString()
        {
            return string.Format("Exception {0}", Exception.Message);
        }
    }
}
