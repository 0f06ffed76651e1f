namespace Sollenix.UI.Toast
{
    /// <summary>
    /// Kind of a toast notification: chooses its icon and colour
    /// </summary>
    public enum ToastNotificationType
    {
        Default,
        Info,
        Success,
        Warning,
        Error,
        Block,
        Alert,

        /// <summary>
        /// The older tray code's name for Warning
        /// </summary>
        Warn = Warning
    }
}
