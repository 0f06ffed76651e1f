/*
 * Shows a borderless, topmost popup beside the system tray, slides it in from the taskbar edge and
 * hides it after a timeout. ShowCustomPopup runs on the window's dispatcher, reads the taskbar
 * edge and sets the content. If the popup is not yet open, it parks the window just past the tray
 * point and shows it. When the content renders, the ContentRendered handler snaps an open popup to
 * its resting place or animates a new one into it, then marks it open. A one-shot timer, restarted
 * by each show, calls ClosePopup on a pool thread, which moves to the dispatcher to hide the
 * window and raise PopupClosed.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Sollenix.Commons.Windows;
using Sollenix.View.Tray;
using Point = System.Drawing.Point;

namespace Sollenix.ViewModel.Tray
{
    /// <summary>
    /// TrayPopupWindow class.
    /// </summary>
    public class TrayPopupWindow : IDisposable
    {
        /// <summary>
        /// Length of the slide-in animation in milliseconds.
        /// </summary>
        private const double ANIMATION_TIME = 300d;
        /// <summary>
        /// GDI GetDeviceCaps index that returns the screen's horizontal pixels per logical inch.
        /// </summary>
        private const int LOGPIXELSX = 88;
        /// <summary>
        /// One-shot timer that hides the popup; it stays idle until ResetCloseTimer gives it a due
        /// time.
        /// </summary>
        private readonly Timer m_CloseTimer;
        private readonly AppBarInfo m_TaskBarInfo = new AppBarInfo();
        private Window m_Window;
        /// <summary>
        /// DPI scale divisor. NaN means it has not been measured yet; GetDeviceCoordinates fills it
        /// once and reuses it afterwards.
        /// </summary>
        private double m_ScalingFactor = double.NaN;

        /// <summary>
        /// TrayPopupWindow creator
        /// </summary>
        public TrayPopupWindow()
        {
            // The single-argument constructor leaves the timer with an infinite due time, so
            // nothing fires until Change is called.
            m_CloseTimer = new Timer(ClosePopup);
        }
        
        // PopupClosed event
        /// <summary>
        /// PopupClosed event
        /// </summary>
        public event EventHandler PopupClosed;

        /// <summary>
        /// IsOpen boolean property.
        /// </summary>
        public bool IsOpen
        {
            // The accessors lock on this instance because IsOpen is read from the timer callback
            // on a pool thread and written on the UI thread.
            [MethodImpl(MethodImplOptions.Synchronized)]
            get;
            [MethodImpl(MethodImplOptions.Synchronized)]
            private set;
        }

        /// <summary>
        /// Left double property got from GetDeviceCoordinates.
        /// </summary>
        private double Left
        {
            // Resting X in device-independent units: the tray X when the taskbar is on the left,
            // otherwise the tray X minus the window width, so the popup ends at the tray point.
            get { return GetPopupWindowLeftCoordinates(GetDeviceCoordinates().X, PopupWindow.ActualWidth); }
        }

        /// <summary>
        /// Top double property got from GetDeviceCoordinates.
        /// </summary>
        private double Top
        {
            get { return GetPopupWindowTopCoordinates(GetDeviceCoordinates().Y, PopupWindow.ActualHeight); }
        }

        /// <summary>
        /// Window - return existing or new PopupWindow window.
        /// </summary>
        public Window PopupWindow
        {
            // The window is built on first access and reused after that.
            get { return m_Window ?? CreatePopupWindow(); }
        }

        #region IDisposable implementation

        /// <summary>
        /// IDisposable implementation.
        /// </summary>
        public void Dispose()
        {
            m_CloseTimer.Dispose();
        }
        
        #endregion

        /// <summary>
        /// Hide popup in animation method.
        /// </summary>
        public void HidePopup()
        {
            // Goes through the same path as the timer callback, so it does nothing when the popup
            // is closed and otherwise hides it on the UI thread and raises PopupClosed.
            ClosePopup(null);
        }

        /// <summary>
        /// ResetCloseTimer method uses to change timeout time.
        /// </summary>
        /// <param name="timeout">Popup visibility time.</param>
        public void ResetCloseTimer(int timeout)
        {
            // Sets a due time in milliseconds with no period, so the timer fires once. Each call
            // restarts the countdown, so a popup arriving while one is shown extends the display
            // time.
            m_CloseTimer.Change(timeout, Timeout.Infinite);
        }

        /// <summary>
        /// ShowCustomPopup method uses to show custom UI data template on popup window.
        /// </summary>
        /// <param name="view">View for popup. Will be setted to PopupWindow.Content.</param>
        /// <param name="timeout">Popup visibility timeout.</param>
        public void ShowCustomPopup(TrayPopupView view, int timeout)
        {
            // Calls from other threads are re-queued on the window's dispatcher with the same
            // arguments, and this call returns at once.
            if (!PopupWindow.Dispatcher.CheckAccess())
            {
                PopupWindow.Dispatcher.BeginInvoke(new Action<TrayPopupView, int>(ShowCustomPopup), view, timeout);
                return;
            }

            // Refreshes the taskbar edge that every coordinate helper below switches on, so it
            // must run before any position is computed.
            m_TaskBarInfo.GetSystemTaskBarPosition();

            // Replacing the content makes WPF render again, which raises ContentRendered, where
            // the slide or reposition happens.
            PopupWindow.Content = view;

            if (!IsOpen)
            {
                // Clears any running slide so the start position set next is not overridden by an
                // animated value.
                ResetAnimation();

                SetWindowCoordinatesForAnimation();

                PopupWindow.Show();
            }
            
            // Runs for both new and already open popups.
            ResetCloseTimer(timeout);
        }

        // Stop animations method.
        private void ResetAnimation()
        {
            // Passing null removes the animation from the property, so local values set afterwards
            // take effect.
            PopupWindow.BeginAnimation(Window.TopProperty, null);
            PopupWindow.BeginAnimation(Window.LeftProperty, null);
        }

        // Begin showing animation method.
        private void AnimateSliding()
        {
            // A popup already on screen is repositioned by SetPositionIfAlreadyShown instead and
            // does not slide again.
            if (IsOpen)
            {
                return;
            }

            DoubleAnimation animation;

            switch (m_TaskBarInfo.Edge)
            {
                case AppBarInfo.ScreenEdge.Bottom:
                    {
                        PopupWindow.Left = Left;
                        // Example with the taskbar at the bottom, tray Y 720 and height 200: the
                        // slide starts at Top 920, below the tray point, and animates to 520.
                        PopupWindow.Top = GetDeviceCoordinates().Y + PopupWindow.ActualHeight;

                        animation = new DoubleAnimation(Top, TimeSpan.FromMilliseconds(ANIMATION_TIME));
                        PopupWindow.BeginAnimation(Window.TopProperty, animation);
                        break;
                    }
                case AppBarInfo.ScreenEdge.Top:
                    {
                        PopupWindow.Left = Left;
                        PopupWindow.Top = GetDeviceCoordinates().Y - PopupWindow.ActualHeight;

                        animation = new DoubleAnimation(Top, TimeSpan.FromMilliseconds(ANIMATION_TIME));
                        PopupWindow.BeginAnimation(Window.TopProperty, animation);
                        break;
                    }
                case AppBarInfo.ScreenEdge.Left:
                    {
                        PopupWindow.Top = Top;
                        // Left taskbar: the slide starts one width left of the tray X and animates
                        // Left to the tray X.
                        PopupWindow.Left = GetDeviceCoordinates().X - PopupWindow.ActualWidth;

                        animation = new DoubleAnimation(Left, TimeSpan.FromMilliseconds(ANIMATION_TIME));
                        PopupWindow.BeginAnimation(Window.LeftProperty, animation);
                        break;
                    }
                case AppBarInfo.ScreenEdge.Right:
                    {
                        PopupWindow.Top = Top;
                        // Right taskbar: the slide starts one width right of the tray X and
                        // animates Left to X minus width.
                        PopupWindow.Left = GetDeviceCoordinates().X + PopupWindow.ActualWidth;

                        animation = new DoubleAnimation(Left, TimeSpan.FromMilliseconds(ANIMATION_TIME));
                        PopupWindow.BeginAnimation(Window.LeftProperty, animation);
                        break;
                    }
            }
        }

        // Close timer callback method.
        private void ClosePopup(object state)
        {
            // The timer and HidePopup can both get here, and a popup that is already closed is
            // left alone.
            if (!IsOpen)
            {
                return;
            }

            Dispatcher dispatcher = PopupWindow.Dispatcher;

            if (!dispatcher.CheckAccess())
            {
                // The timer callback runs on a pool thread, so the parameterless overload is
                // queued on the window's dispatcher, because a window must be hidden on its own
                // thread.
                dispatcher.BeginInvoke(new Action(ClosePopup));
                return;
            }

            ClosePopup();
        }

        // Close popup method.
        private void ClosePopup()
        {
            // Stops the timer so a pending timeout does not fire again after a manual hide.
            m_CloseTimer.Change(Timeout.Infinite, Timeout.Infinite);

            PopupWindow.Hide();

            IsOpen = false;

            InvokePopupClosed();
        }

        // Create popup window method.
        private Window CreatePopupWindow()
        {
            if (m_Window != null)
            {
                // Detaches the render handler from a previous window so it no longer drives this
                // object.
                m_Window.ContentRendered -= m_Window_ContentRendered;
            }

            // A chromeless window that stays on top, never takes focus or shows in the taskbar,
            // and sizes itself to its content. WPF allows transparency only with WindowStyle None.
            m_Window = new Window()
            {
                Topmost = true,
                WindowStartupLocation = WindowStartupLocation.Manual,
                WindowStyle = WindowStyle.None,
                SizeToContent = SizeToContent.WidthAndHeight,
                AllowsTransparency = true,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                Focusable = false,
                ShowActivated = false
            };

            m_Window.ContentRendered += m_Window_ContentRendered;

            return m_Window;
        }
        
        // Return windows tray coordinates method.
        private Point GetDeviceCoordinates()
        {
            // Tray location in physical pixels; dividing by the scale converts it to WPF
            // device-independent units.
            Point pointPhisical = TrayInfo.GetTrayLocation();

            if (double.IsNaN(m_ScalingFactor))
            {
                IntPtr hDC = WinApi.GetDC(IntPtr.Zero);

                int horizontalDpi = WinApi.GetDeviceCaps(hDC, LOGPIXELSX);

                // 96 DPI gives 1.0. For example, 144 DPI gives 1.5, so a tray at (1920, 1080)
                // physical becomes (1280, 720).
                m_ScalingFactor = 1.0d / 96.0d * horizontalDpi;

                // The screen DC obtained above is released right after the DPI is read.
                WinApi.ReleaseDC(IntPtr.Zero, hDC);
            }

            // At 96 DPI the physical point is already in WPF units.
            if (m_ScalingFactor == 1.0d)
            {
                return pointPhisical;
            }

            return new Point {
                X = (int)(pointPhisical.X / m_ScalingFactor),
                Y = (int)(pointPhisical.Y / m_ScalingFactor)
            };
        }

        // Set left popup coordinates depends on AppBarInfo position method.
        private double GetPopupWindowLeftCoordinates(int x, double width)
        {
            switch (m_TaskBarInfo.Edge)
            {
                case AppBarInfo.ScreenEdge.Left:
                    {
                        return x;
                    }
                default:
                    {
                        return x - width;
                    }
            }
        }

        // Set top popup coordinates depends on AppBarInfo position method.
        private double GetPopupWindowTopCoordinates(int y, double height)
        {
            // Resting Y: the tray Y when the taskbar is at the top, otherwise the tray Y minus the
            // height, for example 720 - 200 = 520.
            switch (m_TaskBarInfo.Edge)
            {
                case AppBarInfo.ScreenEdge.Top:
                    {
                        return y;
                    }
                default:
                    {
                        return y - height;
                    }
            }
        }

        // InvokePopupClosed method.
        private void InvokePopupClosed()
        {
            // Copies the handler so a concurrent unsubscribe cannot clear it between the check and
            // the call.
            EventHandler handler = PopupClosed;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        // PopupWindow content reindered event.
        private void m_Window_ContentRendered(object sender, EventArgs eventArgs)
        {
            var win = sender as Window;
            if (win == null)
            {
                return;
            }

            // Order matters: the reposition runs only while IsOpen is still true from an earlier
            // show, and AnimateSliding only while it is false, so IsOpen is set last.
            SetPositionIfAlreadyShown();

            AnimateSliding();

            IsOpen = true;
        }

        // Set position if popup already showing when content changed method.
        private void SetPositionIfAlreadyShown()
        {
            if (!IsOpen)
            {
                return;
            }

            // Stops any unfinished slide, then places the window directly at its resting position,
            // which moves when new content has a different size.
            ResetAnimation();

            PopupWindow.Top = Top;
            PopupWindow.Left = Left;
        }

        // Set coordinates for animation method.
        private void SetWindowCoordinatesForAnimation()
        {
            // Places a popup that is about to be shown at the same starting points AnimateSliding
            // uses, so the window first appears at the start of the slide. Edges outside the four
            // cases leave the position unchanged.
            if (!IsOpen)
            {
                switch (m_TaskBarInfo.Edge)
                {
                    case AppBarInfo.ScreenEdge.Bottom:
                        {
                            PopupWindow.Left = Left;
                            PopupWindow.Top = GetDeviceCoordinates().Y + PopupWindow.ActualHeight;

                            break;
                        }
                    case AppBarInfo.ScreenEdge.Top:
                        {
                            PopupWindow.Left = Left;
                            PopupWindow.Top = GetDeviceCoordinates().Y - PopupWindow.ActualHeight;

                            break;
                        }
                    case AppBarInfo.ScreenEdge.Left:
                        {
                            PopupWindow.Left = GetDeviceCoordinates().X - PopupWindow.ActualWidth;
                            PopupWindow.Top = Top;

                            break;
                        }
                    case AppBarInfo.ScreenEdge.Right:
                        {
                            PopupWindow.Left = GetDeviceCoordinates().X + PopupWindow.ActualWidth;
                            PopupWindow.Top = Top;

                            break;
                        }
                }
            }
        }
    }
}
