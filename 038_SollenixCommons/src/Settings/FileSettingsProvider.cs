namespace Sollenix.Commons.Settings
{
    /// <summary>
    /// Date and time patterns of the English interface (Localization.FixNumberAndDateTimeFormat):
    /// the parts of its full pattern "dd MMMM, yyyy HH:mm" and of the German time "HH:mm:ss".
    /// </summary>
    public static class FileSettingsProvider
    {
        public const string DateFormat = "dd MMMM, yyyy";
        public const string TimeFormat = "HH:mm:ss";
    }
}
