using System.Collections.ObjectModel;

namespace Sollenix.UI.Toast
{
    /// <summary>
    /// Shows the program's toast notifications (in its own window or as Windows toasts) and keeps
    /// the ones already shown
    /// </summary>
    public interface IToastNotificationManager
    {
        /// <summary>
        /// Gets the notifications shown so far, the oldest first
        /// </summary>
        ObservableCollection<ToastNotification> History { get; }

        void Show(ToastNotification toastNotification);

        /// <summary>
        /// Shows again the last notification of the history
        /// </summary>
        void ShowLastNotification();
    }
}
