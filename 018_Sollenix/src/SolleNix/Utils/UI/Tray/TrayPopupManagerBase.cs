namespace SolleNix.Utils.UI.Tray
{
    using System;
    using Sollenix.UI.Toast;

    /// <summary>
    /// Hands the tray's popups to the toast manager while notifications are enabled, and keeps
    /// the last one so the tray menu can show it again.
    /// </summary>
    public abstract class TrayPopupManagerBase : IDisposable
    {
        private readonly IToastNotificationManager m_ToastNotificationManager;

        protected TrayPopupManagerBase(IToastNotificationManager toastNotificationManager)
        {
            m_ToastNotificationManager = toastNotificationManager;
        }

        /// <summary>
        /// Whether popups are shown at all; a toast is dropped while this is false.
        /// </summary>
        protected abstract bool AreNotificationsEnabled { get; }

        /// <summary>
        /// True once a popup was shown, so there is a last one to show again.
        /// </summary>
        public bool IsPossibleToShowLastPopup
        {
            get { return m_ToastNotificationManager != null && m_ToastNotificationManager.History.Count > 0; }
        }

        protected void ShowToast(ToastNotification toastNotification)
        {
            if (toastNotification == null || m_ToastNotificationManager == null || !AreNotificationsEnabled)
            {
                return;
            }

            m_ToastNotificationManager.Show(toastNotification);
        }

        /// <summary>
        /// The base holds nothing to release; the popup managers release their own subscriptions.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
