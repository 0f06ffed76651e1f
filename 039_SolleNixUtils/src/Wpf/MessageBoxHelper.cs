using System.Windows;

namespace SolleNix.Utils.Wpf
{
    public abstract class MessageBoxHelper
    {
        /// <summary>
        /// Shows a Yes/No message box with warning message
        /// </summary>
        /// <returns>
        /// If true user selected "Yes" button.
        /// If false user selected "No" button
        /// </returns>
        public static bool AskUserForExit(string messageBoxText, string caption)
        {
            // Blocks until the user answers. Any result other than Yes returns false.
            MessageBoxResult result = MessageBox.Show
            (
                messageBoxText, caption, MessageBoxButton.YesNo, MessageBoxImage.Warning
            );

            return result == MessageBoxResult.Yes;
        }
    }
}
