namespace SolleNix.CrashReporter
{
    using SolleNix.CrashReporter.Client;

    /// <summary>
    /// One crash as the reporter keeps it until it is sent: the attributes built from the
    /// configuration, and what the user added in the report window.
    /// </summary>
    public class CrashInfo
    {
        public CrashAttributes CrashAttributes { get; set; }

        public bool IsLogsAllowed { get; set; }

        public string Message { get; set; }

        public string Email { get; set; }
    }
}
