using System.Windows;

namespace Sollenix.Helpers
{
    /// <summary>
    /// Helper class for the <see cref="MessageBox"/>
    /// </summary>
    public abstract class MessageBoxHelper
    {
        /// <summary>
        /// Open topmost message box window.
        /// </summary>
        /// <param name="caption">Caption / Title for message box.</param>
        /// <param name="message">Message in message box.</param>
        /// <param name="messageBoxButton">Valid button set for message box.</param>
        /// <param name="messageBoxImage">Image for message box.</param>
        public static MessageBoxResult MessageBoxShowTopmost(string caption, string message, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage)
        {
            // The topmost owner keeps the message box above other windows. The owner itself is
            // never shown.
            Window owner = new Window { Topmost = true };
            return MessageBox.Show(owner, message, caption, messageBoxButton, messageBoxImage);
        }
    }
}
