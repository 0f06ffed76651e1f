namespace ToastPresentation
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using Sollenix.Commons.Utils;
    using Sollenix.Commons.Windows;
    using Sollenix.UI;
    using Sollenix.UI.Toast;
    using Point = System.Drawing.Point;

    /// <summary>
    /// Toast service class implementation
    /// </summary>
    internal class ToastWindowHost
    {
        #region Constructors

        /// <summary>
        /// Service constructor
        /// Creates the popup window for notifications on the UI thread
        /// </summary>
        public ToastWindowHost()
        {
            this._appBarInfo = new AppBarInfo();
            this._presentationSourceDpi = double.NaN;
            // The window has to be created on the UI thread, because WPF windows belong to the
            // thread that makes them.
            WpfUtils.RunOnUiThread(() =>
            {
                this._popupWindow = new Window();
                this._popupWindow.Topmost = true;
                this._popupWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                // Starts far off screen, so the first frame doesn't flash at the origin before
                // ContentRendered moves it next to the tray.
                this._popupWindow.Top = -1000;
                this._popupWindow.Left = -1000;
                this._popupWindow.WindowStyle = WindowStyle.None;
                // The size is only known after layout, which is why Top and Left are worked out in
                // ContentRendered from ActualWidth and ActualHeight.
                this._popupWindow.SizeToContent = SizeToContent.WidthAndHeight;
                this._popupWindow.AllowsTransparency = true;
                this._popupWindow.ResizeMode = ResizeMode.NoResize;
                this._popupWindow.ShowInTaskbar = false;
                this._popupWindow.Focusable = false;
                // With ShowActivated and Focusable off, the toast never takes focus from the
                // window the user is working in.
                this._popupWindow.ShowActivated = false;
                this._popupWindow.Background = Brushes.Transparent;
                this._popupWindow.ContentRendered += this.OnPopupWindowContentRendered;
            }, true, false);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the specified toast notification
        /// </summary>
        /// <param name="toast">Toast notification</param>
        /// <param name="closedCommand">Execute action when toast notification closed</param>
        public void ShowNotification(ToastNotification toast, Action<ToastNotification> closedCommand)
        {
            if (!WindowsTools.IsWindowsShellLoaded())
            {
                Logger.Warn("Can't show notification \"{0}\" without windows shell.", toast);
                return;
            }

            // Read again before each toast, so CalculateLeft and CalculateTop use the current
            // taskbar edge.
            this._appBarInfo.GetSystemTaskBarPosition();

            var toastViewModel = new ToastNotificationViewModel(toast, closedCommand);
            var toastView = new ToastNotificationView { DataContext = toastViewModel };
            this._popupWindow.Content = toastView;
            this._popupWindow.Show();
            if (toast.Audio != null)
            {
                toast.Audio.Play();
            }
        }

        public void CloseToast()
        {
            this._popupWindow.Close();
            // Adds the handler once more for every call, so it may run several times on later
            // renders.
            this._popupWindow.ContentRendered += this.OnPopupWindowContentRendered;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Delegate for the popup window ContentRendered event.
        /// It's called when the popup window content size has calculated. 
        /// </summary>
        /// <param name="sender">Window</param>
        /// <param name="e">Event args</param>
        private void OnPopupWindowContentRendered(object sender, EventArgs e)
        {
            this._popupWindow.Top = this.Top;
            this._popupWindow.Left = this.Left;
        }

        /// <summary>
        /// Gets the left position of a popup window
        /// Depends on task bar position and content size
        /// </summary>
        private double Left
        {
            get { return this.CalculateLeft(this.GetScaledTrayLocation().X, this._popupWindow.ActualWidth); }
        }

        /// <summary>
        /// Gets the top position of a popup window
        /// Depends on task bar position and content size
        /// </summary>
        private double Top
        {
            get { return this.CalculateTop(this.GetScaledTrayLocation().Y, this._popupWindow.ActualHeight); }
        }

        /// <summary>
        /// Returns the tray location scaled by the screen DPI.
        /// A DPI factor of 96/96 = 1.0 indicates a 100% zoom.
        /// </summary>
        /// <returns>Scaled tray location</returns>
        private Point GetScaledTrayLocation()
        {
            // A lot of different sources which I've found shows, that 
            // this method is actually more safe then using of
            // presentationSource, which I've tried to use first.
            var point = TrayInfo.GetTrayLocation();

            // The DPI factor is read once and cached. A later DPI change is not picked up while
            // this instance lives.
            if (double.IsNaN(this._presentationSourceDpi))
            {
                nint dc = WinApi.GetDC(IntPtr.Zero);
                int lpxdpi = WinApi.GetDeviceCaps(dc, 88);
                // 88 is passed as the device capability index. The factor is the result over 96,
                // so 144 gives 1.5.
                this._presentationSourceDpi = lpxdpi / 96.0;
                WinApi.ReleaseDC(IntPtr.Zero, dc);
            }

            // At a factor of 1.0 the tray point is already in WPF units, so the scaling below is
            // skipped.
            if (this._presentationSourceDpi == 1.0)
            {
                return point;
            }

            var res = default(Point);
            // Converts device pixels to WPF units. For example, X 2880 at factor 1.5 gives 1920.
            // The cast drops any fraction.
            res.X = (int)(point.X / this._presentationSourceDpi);
            res.Y = (int)(point.Y / this._presentationSourceDpi);
            return res;
        }

        /// <summary>
        /// This method calculates proper left position of the Toast window
        /// depending on whether the task bar is located at the left side of the screen.
        /// </summary>
        /// <param name="left">Initial left position</param>
        /// <param name="width">Window actual width</param>
        /// <returns>Calculated left</returns>
        private double CalculateLeft(int left, double width)
        {
            AppBarInfo.ScreenEdge position = this._appBarInfo.Edge;

            // With the taskbar on the left, the window's left edge sits at the tray point. Every
            // other edge puts its right edge there.
            if (position == AppBarInfo.ScreenEdge.Left)
            {
                return left;
            }

            return left - width;
        }

        /// <summary>
        /// This method calculates proper top position of the Toast window
        /// in case the task bar located at top or bottom side of the window.
        /// </summary>
        /// <param name="top">Initial top position</param>
        /// <param name="height">Window actual height</param>
        /// <returns>Calculated top</returns>
        private double CalculateTop(int top, double height)
        {
            AppBarInfo.ScreenEdge position = this._appBarInfo.Edge;
            // With the taskbar on top, the window hangs below the tray point. Otherwise its bottom
            // edge lines up with it.
            if (position == AppBarInfo.ScreenEdge.Top)
            {
                return top;
            }

            return top - height;
        }

        #endregion

        #region Private fields

        private readonly AppBarInfo _appBarInfo;
        private double _presentationSourceDpi;
        private Window _popupWindow;

        #endregion
    }
}
