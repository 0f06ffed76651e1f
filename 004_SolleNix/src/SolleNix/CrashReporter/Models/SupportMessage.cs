namespace SolleNix.CrashReporter.Models
{
    /// <summary>
    /// The support text shown with a crash report, in one language.
    /// </summary>
    public class SupportMessage
    {
        public string Message { get; set; }
    }
}
