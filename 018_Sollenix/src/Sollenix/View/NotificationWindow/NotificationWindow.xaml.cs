/*
 * A notification popup that places itself beside the tray once its content has rendered. It
 * converts the tray location into WPF units using a scaling factor that it computes once and then
 * caches. A timer started in the constructor closes the window after its interval. The browser's
 * first navigation is let through, and any later one is cancelled, closes the window, and passes
 * the URI to BrowserUtils.OpenBrowser.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using SolleNix.Utils.Windows;
using Point = System.Drawing.Point;

namespace Sollenix.View.NotificationWindow
{
    /// <summary>
    /// Interaction logic for NotificationWindow.xaml
    /// </summary>
    public partial class NotificationWindow : Window
    {
        #region Private fields

        private const int AUTO_CLOSE_TIME_MILLISECONDS = 300000; // (5 минут)

        private readonly AppBarInfo m_TaskBarInfo = new AppBarInfo();
        private readonly DispatcherTimer m_AutocloseTimer;
        /// <summary>
        /// NaN means the factor has not been computed yet. GetDeviceCoordinates fills it in on its
        /// first call and reuses it after that.
        /// </summary>
        private double m_ScalingFactor = double.NaN;
        /// <summary>
        /// This flag turns true on the first Navigating event, so only that first load is allowed
        /// to go ahead.
        /// </summary>
        private bool m_IsInitialized;

        #endregion

        #region Constructors

        public NotificationWindow()
        {
            this.InitializeComponent();

            this.m_TaskBarInfo.GetSystemTaskBarPosition();

            this.m_AutocloseTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(AUTO_CLOSE_TIME_MILLISECONDS) };
            this.m_AutocloseTimer.Tick += m_AutocloseTimer_Elapsed;
            this.m_AutocloseTimer.Start();
        }

        #endregion

        #region Private methods

        private void WebBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            if (!m_IsInitialized)
            {
                m_IsInitialized = true;
                return;
            }

            // Cancelling keeps the link from loading inside the popup. Stopping the timer keeps it
            // from ticking after the window has closed.
            e.Cancel = true;
            m_AutocloseTimer.Stop();
            this.Close();
            BrowserUtils.OpenBrowser(e.Uri.ToString());
        }

        /// <summary>
        /// The window is positioned here because by this point ActualWidth and ActualHeight hold
        /// their measured sizes.
        /// </summary>
        private void WindowOnContentRendered(object sender, EventArgs eventArgs)
        {
            this.Top = TopPosition;
            this.Left = LeftPosition;
        }

        private double LeftPosition
        {
            get { return GetPopupWindowLeftCoordinates(GetDeviceCoordinates().X, ActualWidth); }
        }

        private double TopPosition
        {
            get { return GetPopupWindowTopCoordinates(GetDeviceCoordinates().Y, ActualHeight); }
        }

        private Point GetDeviceCoordinates()
        {
            var suggestedPoint = TrayInfo.GetTrayLocation();

            if (double.IsNaN(m_ScalingFactor))
            {
                var dc = WinApi.GetDC(IntPtr.Zero);
                var logPixelsX = WinApi.GetDeviceCaps(dc, 88);
                m_ScalingFactor = logPixelsX / 96.0;

                WinApi.ReleaseDC(IntPtr.Zero, dc);
            }

            if (m_ScalingFactor == 1.0) return suggestedPoint;

            // Example: a device value of 144 gives a factor of 1.5, so a tray point at (1500,
            // 1050) becomes (1000, 700). The int cast truncates any fraction.
            return new Point
            {
                X = (int)(suggestedPoint.X / m_ScalingFactor),
                Y = (int)(suggestedPoint.Y / m_ScalingFactor)
            };
        }

        /// <summary>
        /// With the taskbar on the left edge, the window's left side sits at x. Otherwise the
        /// window ends at x, so x=1000 with width 300 gives 700.
        /// </summary>
        private double GetPopupWindowLeftCoordinates(int x, double width)
        {
            return m_TaskBarInfo.Edge == AppBarInfo.ScreenEdge.Left ? x : x - width;
        }

        private double GetPopupWindowTopCoordinates(int y, double height)
        {
            return m_TaskBarInfo.Edge == AppBarInfo.ScreenEdge.Top ? y : y - height;
        }

        /// <summary>
        /// The timer is stopped before closing so that it cannot tick again.
        /// </summary>
        private void m_AutocloseTimer_Elapsed(object sender, EventArgs e)
        {
            m_AutocloseTimer.Stop();
            this.Close();
        }

        #endregion
    }
}
