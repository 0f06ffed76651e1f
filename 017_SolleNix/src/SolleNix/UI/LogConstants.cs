namespace Sollenix.UI
{
    /// <summary>
    /// Tags of the UI's log lines. The tag texts are not in the first commit: each is written from its name.
    /// </summary>
    internal static class LogConstants
    {
        /// <summary>
        /// Calls the UI makes to the service
        /// </summary>
        public const string SOLLENIX_SERVICE_TAG = nameof(SOLLENIX_SERVICE_TAG);
    }
}
