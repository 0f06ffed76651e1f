namespace Sollenix.CustomActions.Utils
{
    /// <summary>
    /// Texts of the uninstall and reboot-warning dialog, taken from the session's properties.
    /// </summary>
    public class LocalizationData
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string Hint { get; set; }

        public string Ok { get; set; }

        public string Cancel { get; set; }
    }
}
