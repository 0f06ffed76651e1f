namespace SolleNix.UI.Resources
{
    /// <summary>
    /// Constant strings of the UI client.
    /// </summary>
    public static class ConstantStrings
    {
        /// <summary>
        /// Source of the exceptions thrown by the Sciter UI engine (ClientProgramCrashReportService
        /// tells native UI crashes by it; its UI_ENTRY names the same engine).
        /// </summary>
        public const string UICrashSource = "Sciter";
    }
}
