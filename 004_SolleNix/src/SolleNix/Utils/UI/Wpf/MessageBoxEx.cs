namespace SolleNix.Utils.UI.Wpf
{
    using System.Globalization;
    using System.Windows;

    /// <summary>
    /// The program's message box: the theme, default caption and culture are set once by the
    /// program (UpdateProperties) and used by every box it shows.
    /// </summary>
    public static class MessageBoxEx
    {
        public static Theme Theme { get; private set; }

        public static string DefaultCaption { get; private set; }

        public static CultureInfo Culture { get; private set; }

        public static void UpdateProperties(Theme theme, string defaultCaption, CultureInfo culture)
        {
            Theme = theme;
            DefaultCaption = defaultCaption;
            Culture = culture;
        }

        /// <summary>
        /// Shows the text with the caption (the default caption when none) over the owner window.
        /// </summary>
        public static MessageBoxResult Show(string caption, string text, MessageBoxButton button, Window owner = null)
        {
            caption = string.IsNullOrEmpty(caption) ? DefaultCaption : caption;
            return owner == null
                ? MessageBox.Show(text, caption, button)
                : MessageBox.Show(owner, text, caption, button);
        }
    }
}
