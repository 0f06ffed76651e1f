/*
 * Shows one toast at a time in a ToastWindow and keeps a short history of closed ones. Show closes
 * the current toast, hands the new one to the UI thread, and schedules its close after its
 * Duration. Both that timer and the window's close callback end in CloseNotification, which acts
 * only on the instance currently shown. All shared state is changed under one lock, which the same
 * thread may re-enter.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Threading;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.UI.Toast
{
    public class ToastNotificationManager : IToastNotificationManager, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Upper bound for History; CloseNotification drops the oldest entry once an add goes past
        /// it.
        /// </summary>
        private const int MaxHistoryCount = 10;

        private readonly object _lockObject;

        /// <summary>
        /// One delegate instance, passed to every window as its close callback.
        /// </summary>
        private readonly Action<ToastNotification> _closeAction;

        private readonly ObservableCollection<ToastNotification> _history;

        /// <summary>
        /// Null while nothing is displayed; set only after the window accepts a notification.
        /// </summary>
        private ToastNotification _currentToastShown;

        /// <summary>
        /// Reset to null on each successful close, so the next Show builds a new window.
        /// </summary>
        private ToastWindow _toastWindow;

        #endregion

        #region Public properties

        public ObservableCollection<ToastNotification> History
        {
            get
            {
                // The lock covers only reading the reference; callers then use the collection
                // without it.
                lock (_lockObject)
                {
                    return _history;
                }
            }
        }

        #endregion

        #region Constructor, destructor and so on

        public ToastNotificationManager()
        {
            _lockObject = new object();

            _history = new ObservableCollection<ToastNotification>();

            _closeAction = OnToastClosed;
        }

        #endregion

        #region Public methods

        public void Show(ToastNotification toastNotification)
        {
            lock (_lockObject)
            {
                const int attempts = 5;

                // When we have two and more notifications in fast repeating, we will close the current one and refresh content
                if (_currentToastShown != null)
                {
                    // CloseNotification leaves the toast current when clearing fails or the window
                    // is missing, so it is retried; after five failures the new toast is shown
                    // anyway.
                    for (var i = 0; i < attempts; i++)
                    {
                        CloseNotification(_currentToastShown);
                        if (_currentToastShown == null)
                        {
                            break;
                        }
                    }
                }

                WpfUtils.RunOnUiThread(() => ShowToastNotificationFromDispatcher(toastNotification), true, false, DispatcherPriority.Normal);

                var duration = toastNotification.Duration;

                // This timer closes this exact instance; if another toast has replaced it,
                // CloseNotification sees a different reference and does nothing.
                ThreadingUtils.Delay(() => CloseNotification(toastNotification), duration);
            }
        }

        public void ShowLastNotification()
        {
            // Re-showing this instance appends it to History again when it closes.
            var lastNotification = History.LastOrDefault();

            // There is no history, doing nothing
            if (lastNotification == null)
            {
                return;
            }

            Show(lastNotification);
        }

        public void Dispose()
        {
            History.Clear();
        }

        #endregion
        
        #region Private methods

        private void ShowToastNotificationFromDispatcher(ToastNotification toastNotification)
        {
            lock (_lockObject)
            {
                var previousWindow = _toastWindow;
                var previousNotification = _currentToastShown;

                try
                {
                    // If toast notification window doesn't exists, we should create and display it
                    // This is the most common situation
                    if (_toastWindow == null)
                    {
                        _toastWindow = new ToastWindow();
                    }

                    _toastWindow.ShowNotification(toastNotification, _closeAction);
                    _currentToastShown = toastNotification;
                }
                catch (Exception ex)
                {
                    // Roll back so the fields still match what the window displays.
                    _toastWindow = previousWindow;
                    _currentToastShown = previousNotification;
                    Logger.Error("Can't show toast message `{0}`, for details see the exception: {1}", toastNotification, ex);
                }
            }
        }

        private void OnToastClosed(ToastNotification notification)
        {
            lock (_lockObject)
            {
                // User closes and timed closes share this one path.
                CloseNotification(notification);
            }
        }

        private void CloseNotification(ToastNotification notification)
        {
            lock (_lockObject)
            {
                // Reference comparison, so a notification that merely compares equal cannot close
                // the one on screen.
                if (_currentToastShown == null || !ReferenceEquals(_currentToastShown, notification))
                {
                    Logger.Verbose("Notification {0} differs from the current shown notification {1}, doing nothing", notification, _currentToastShown);
                    return;
                }

                if (_toastWindow == null)
                {
                    Logger.Warn("Toast window is null, whereas toast notification differs from null, doing nothing");
                    return;
                }

                var current = _toastWindow;
                try
                {
                    WpfUtils.RunOnUiThread(current.ClearNotifications, true, false, DispatcherPriority.Normal);

                    _history.Add(notification);

                    // Remove oldest item to not overflow
                    if (_history.Count > MaxHistoryCount)
                    {
                        _history.RemoveAt(0);
                    }

                    _currentToastShown = null;
                    _toastWindow = null;
                }
                catch (Exception ex)
                {
                    // Keeping the toast current lets Show's retry loop try again.
                    _currentToastShown = notification;
                    _toastWindow = current;
                    Logger.Error("Error on CloseNotification, message: {0}, text {1}", notification.ToString(), ex);
                }
            }
        }

        #endregion
    }
}
