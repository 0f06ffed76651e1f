namespace Sollenix.Helpers
{
    /// <summary>
    /// The tray menu's caption for the trial's remaining days (no file of the first commit holds it;
    /// written from its name).
    /// </summary>
    internal static class ServiceCaptions
    {
        public const string DAYS_LEFT = "days left";
    }
}
