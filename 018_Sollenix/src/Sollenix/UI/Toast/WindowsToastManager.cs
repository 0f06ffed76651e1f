using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Windows;
using SolleNix.Utils.Wpf;
using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;
using Sollenix.Global;

namespace Sollenix.UI.Toast
{
    /// <summary>
    /// Toast manager for Windows 8 and above.
    /// </summary>
    public partial class WindowsToastManager : IToastNotificationManager, IDisposable
    {
        #region Private fields

        /// <summary>
        /// History of shown toast notifications.
        /// </summary>
        private readonly ObservableCollection<ToastNotification> _history;

        /// <summary>
        /// Native queue of toast notifications from last show.
        /// </summary>
        private readonly List<global::Windows.UI.Notifications.ToastNotification> _nativeQueue;

        /// <summary>
        /// Instance of the <see cref="NotificationActivator"/> class.
        /// </summary>
        private readonly NotificationActivator _notificationActivator;

        /// <summary>
        /// Instance of the <see cref="ToastNotifier"/> class.
        /// </summary>
        private readonly ToastNotifier _toastNotifier;

        #endregion

        /// <summary>
        /// Initializes new instance of the <see cref="WindowsToastManager"/> class.
        /// </summary>
        public WindowsToastManager()
        {
            _history = new ObservableCollection<ToastNotification>();
            _nativeQueue = new List<global::Windows.UI.Notifications.ToastNotification>();

            _notificationActivator = new NotificationActivator();

            // The handler is registered before Initialize so that it is already in place when the
            // activator starts.
            _notificationActivator.SetActivationHandler(OnNotificationActivated);
            _notificationActivator.Initialize();

            // Removes notices left in the action center by an earlier run. The "SolleNix" id here
            // and in CreateToastNotifier must stay the same.
            ClearNotificationHistory();
            _toastNotifier = (ToastNotifier) ToastNotificationManager.CreateToastNotifier("SolleNix");
        }

        /// <summary>
        /// Shows toast notification.
        /// </summary>
        /// <param name="toastNotification">Toast notification object.</param>
        public void Show(ToastNotification toastNotification)
        {
            // Showing is always dispatched to the UI thread, whatever thread calls Show.
            WpfUtils.RunOnUiThread(() => ShowInternal(toastNotification), true, false, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Safe try execute action on notification.
        /// </summary>
        /// <param name="action">Action.</param>
        /// <param name="notification">Notification.</param>
        private bool TryInvokeAction(Action<global::Windows.UI.Notifications.ToastNotification> action, global::Windows.UI.Notifications.ToastNotification notification)
        {
            // Errors are logged and reported as false rather than thrown to the caller.
            try
            {
                action(notification);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot invoke action {0} on the notification {1} because of the error: {2}", action.Method.Name, notification.Content.GetXml(), ex);
                return false;
            }
        }

        /// <summary>
        /// Convert <see cref="ToastNotification"/> to <see cref="global::Windows.UI.Notifications.ToastNotification"/>
        /// object.
        /// </summary>
        /// <param name="toastNotification">Toast notification.</param>
        /// <returns><see cref="global::Windows.UI.Notifications.ToastNotification"/> object.</returns>
        private static global::Windows.UI.Notifications.ToastNotification ToToastNotification(ToastNotification toastNotification)
        {
            // Construct the visuals of the toast
            WindowsToastContentBuilder builder = new WindowsToastContentBuilder();
            // OnNotificationActivated parses its arguments back as a long and looks that value up
            // in the history, so this id must survive as plain digits.
            builder.NotificationId = toastNotification.NotificationId.ToString();
            builder.Title = toastNotification.Title;
            builder.Description = toastNotification.Text;
            builder.LogoImagePath = Settings.Locations.SollenixLogoPath;

            XmlDocument content = (XmlDocument)builder.Build();

            // Callers must handle a null result when the builder yields no content.
            if (content == null)
            {
                return null;
            }

            // Construct the toast notification object
            return new global::Windows.UI.Notifications.ToastNotification(content);
        }

        /// <summary>
        /// Show last toast notification.
        /// </summary>
        public void ShowLastNotification()
        {
            // Returns null on an empty history, so nothing is shown then.
            ToastNotification notification = _history.LastOrDefault();
            if (notification != null)
            {
                Show(notification);
            }
        }

        /// <summary>
        /// History of shown toast notifications.
        /// </summary>
        public ObservableCollection<ToastNotification> History => _history;

        /// <summary>
        /// This is invoked if the user clicks on the non-visual parts of the toast, or a toast button.
        /// </summary>
        /// <param name="arguments">Notification identifier and parameters</param>
        private void OnNotificationActivated(string arguments)
        {
            try
            {
                // Throws on empty, non-numeric or out-of-range text; the catch below logs that as
                // an error. For example, "42" gives 42.
                long notificationId = long.Parse(arguments);
                // If several entries share an id, only the first is used.
                ToastNotification notification = _history.FirstOrDefault(item => item.NotificationId == notificationId);
                if (notification == null)
                {
                    Logger.Warn("Can't find toast notification with id: {0}.", notificationId);
                    return;
                }

                // A notice without a primary action is ignored on click, logged only at verbose
                // level.
                if (notification.PrimaryAction == null || notification.PrimaryAction.Action == null)
                {
                    Logger.Verbose("Toast notification with ID: {0} has not action.", notificationId);
                    return;
                }

                // The action always runs through the UI thread, never directly on the calling
                // thread.
                WpfUtils.RunOnUiThread(notification.PrimaryAction.Action, true, true, DispatcherPriority.Normal);
                Logger.Verbose("Toast notification with ID: {0} was activated.", notificationId);
            }
            catch (Exception ex)
            {
                Logger.Error("Error while notification activated: {0}.", ex);
            }
        }

        /// <summary>
        /// Clear notification history.
        /// </summary>
        private void ClearNotificationHistory()
        {
            // Failures are logged only at verbose level, so construction and Dispose carry on.
            try
            {
                ToastNotificationHistory history = ToastNotificationManager.History;
                history.Clear("SolleNix");
            }
            catch (Exception ex)
            {
                Logger.Verbose("Error while clearing toast notification history: {0}.", ex);
            }
        }

        /// <summary>
        /// Dispose method.
        /// </summary>
        public void Dispose()
        {
            // Local history goes first, then the system notices, then the queue; the activator is
            // disposed last.
            _history.Clear();
            ClearNotificationHistory();
            _nativeQueue.Clear();
            _notificationActivator.Dispose();
        }
    }
}
