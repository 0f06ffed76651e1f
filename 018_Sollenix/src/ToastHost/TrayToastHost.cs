/*
 * Shows toast notifications in one borderless, transparent, topmost window placed next to the
 * system tray. The constructor builds the window on the application's UI thread, and ShowToast
 * fills it with a view bound to a fresh view model and then shows it. When the content has
 * rendered, OnContentRendered moves the window beside the tray, using the tray location scaled to
 * device-independent units and the taskbar edge. Every public method re-queues itself on the
 * dispatcher when called from another thread, so the call returns before the work runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Threading;
using Sollenix.Commons.Windows;
using SolleNix.Utils.Windows;
using Sollenix.UI.Toast;

namespace ToastHost
{
    internal class TrayToastHost
    {
        /// <summary>
        /// Held as object and cast to AppBarInfo where used; its Edge decides which way the toast
        /// grows from the tray point.
        /// </summary>
        private readonly object appBarInfo = new AppBarInfo(); // AppBarInfo

        /// <summary>
        /// NaN means the DPI scale has not been read yet; it is read once, then kept for this
        /// instance.
        /// </summary>
        private double dpiScale = Double.NaN; // dpiScale 

        private object toastWindow; // ToastWindow

        public TrayToastHost()
        {
            CreateWindow();
        }

        private void CreateWindow()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke((Action)CreateWindow);
                return;
            }
            var e = this;
            // The window starts at -1000,-1000, so it stays off screen until it has rendered at
            // its content size and can be placed from its actual width and height.
            var toastWindow = new Window
                {
                    Topmost = true,
                    WindowStartupLocation = WindowStartupLocation.Manual,
                    Top = -1000,
                    Left = -1000, 
                    WindowStyle = WindowStyle.None,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    AllowsTransparency = true,
                    ResizeMode = ResizeMode.NoResize,
                    ShowInTaskbar = false,
                    Focusable = false,
                    ShowActivated = false,
                    Background = System.Windows.Media.Brushes.Transparent
                };
            e.toastWindow = toastWindow;
            ((Window)this.toastWindow).ContentRendered += OnContentRendered;
        }

        public void ShowToast(ToastNotification notification, Action<ToastNotification> callback)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke((Action<ToastNotification, Action<ToastNotification>>)ShowToast, DispatcherPriority.Normal, notification, callback);
                return;
            }

            ((AppBarInfo)this.appBarInfo).GetSystemTaskBarPosition();
            // GetSystemTaskBarPosition runs before the window is shown, so whatever it records is
            // in place when OnContentRendered reads Edge.
            var toastWindowViewModel = new ToastNotificationViewModel(notification, callback);
            var toastWindow = new ToastNotificationView { DataContext = toastWindowViewModel };
            Uri s = null;
            if (notification.Type == ToastNotificationType.Warning)
            {
                s = new Uri(Resources2.ResourceStrings.GetString(9568), UriKind.RelativeOrAbsolute);
            }
            else if (notification.Type == ToastNotificationType.Alert)
            {
                s = new Uri(Resources2.ResourceStrings.GetString(9672), UriKind.RelativeOrAbsolute);
            }

            // Only Warning and Alert toasts merge an extra resource dictionary; every other type
            // keeps the view's own resources.
            if (s != null)
            {
                var rd = new ResourceDictionary
                {
                    Source = s
                };
                toastWindow.Resources.MergedDictionaries.Add(rd);
            }

            ((ContentControl)this.toastWindow).Content = toastWindow;
            ((Window)this.toastWindow).Show();
            // The sound plays right after Show, without waiting for the window to render.
            if (notification.Audio != null)
            {
                notification.Audio.Play();
            }
        }

        /// <summary>
        /// Closes the window and attaches OnContentRendered again to its ContentRendered event.
        /// </summary>
        public void Refresh()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke((Action)Refresh);
                return;
            }

            ((Window)this.toastWindow).Close();
            ((Window)this.toastWindow).ContentRendered += this.OnContentRendered;
        }

        private void OnContentRendered(object sender, EventArgs e)
        {
            ((Window)this.toastWindow).Top = this.Top;
            ((Window)this.toastWindow).Left = this.Left;
        }

        private double Left
        {
            get
            {
                return this.CalculateLeft(this.GetScaledTrayLocation().X, ((FrameworkElement)this.toastWindow).ActualWidth);
            }
        }

        private double Top
        {
            get
            {
                return this.CalculateTop(this.GetScaledTrayLocation().Y, ((FrameworkElement)this.toastWindow).ActualHeight);
            }
        }

        /// <summary>
        /// Converts the tray location from device pixels to WPF units by dividing by the DPI scale.
        /// </summary>
        private System.Drawing.Point GetScaledTrayLocation()
        {
            var location = TrayInfo.GetTrayLocation();
            if (Double.IsNaN(this.dpiScale))
            {
                var desktopDc = WinApi.GetDC(IntPtr.Zero);
                var dpiX = WinApi.GetDeviceCaps(desktopDc, /*LOGPIXELSX*/88);

                // 96 DPI gives a scale of 1 and 144 DPI gives 1.5, so a tray at x = 1500 pixels
                // maps to x = 1000.
                this.dpiScale = 1d / 96d * dpiX;

                WinApi.ReleaseDC(IntPtr.Zero, desktopDc);
            }
            // At a scale of exactly 1 the division is skipped and the location is returned as is.
            if (this.dpiScale != 1)
            {
                location.X = (int)(location.X / this.dpiScale);
                location.Y = (int)(location.Y / this.dpiScale);
            }
            return location;
        }

        /// <summary>
        /// With the taskbar on the left, the toast's left edge sits at the tray X; otherwise its
        /// right edge does, so trayX 1000 and width 300 give 700.
        /// </summary>
        private double CalculateLeft(int trayX, double width)
        {
            var appBarInfo = ((AppBarInfo)this.appBarInfo).Edge;
            if (appBarInfo == AppBarInfo.ScreenEdge.Left)
            {
                return trayX;
            }

            return trayX - width;
        }

        /// <summary>
        /// With the taskbar on top, the toast hangs down from the tray Y; otherwise its bottom sits
        /// at the tray Y, so trayY 1000 and height 120 give 880.
        /// </summary>
        private double CalculateTop(int trayY, double height)
        {
            var appBarInfo = ((AppBarInfo)this.appBarInfo).Edge;
            if (appBarInfo == AppBarInfo.ScreenEdge.Top)
            {
                return trayY;
            }

            return trayY - height;
        }
    }
}
