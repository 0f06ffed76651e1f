using System;
using System.Windows;

namespace Sollenix.UI.Toast
{
    /// <summary>
    /// Borderless top-most window in the bottom-right corner of the work area that shows one toast
    /// notification at a time
    /// </summary>
    public class ToastWindow : Window
    {
        private const double MARGIN = 8;

        public ToastWindow()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            ShowActivated = false;
            Topmost = true;
            SizeToContent = SizeToContent.WidthAndHeight;
            SizeChanged += (sender, args) => MoveToCorner();
        }

        /// <summary>
        /// Shows the notification; closeAction runs when the user closes it
        /// </summary>
        public void ShowNotification(ToastNotification toastNotification, Action<ToastNotification> closeAction)
        {
            Content = new ToastNotificationView { DataContext = new ToastNotificationViewModel(toastNotification, closeAction) };
            Show();
        }

        /// <summary>
        /// Removes the notification and closes the window
        /// </summary>
        public void ClearNotifications()
        {
            Content = null;
            Close();
        }

        private void MoveToCorner()
        {
            var workArea = SystemParameters.WorkArea;
            Left = workArea.Right - ActualWidth - MARGIN;
            Top = workArea.Bottom - ActualHeight - MARGIN;
        }
    }
}
