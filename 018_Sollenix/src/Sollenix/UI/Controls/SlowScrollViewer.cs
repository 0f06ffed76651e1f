using System.Windows.Controls;
using System.Windows.Input;

namespace Sollenix.UI.Controls
{
    /// <summary>
    /// Scroll viewer that scrolls a wheel notch by a fraction of the usual distance.
    /// </summary>
    public class SlowScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Part of the wheel delta that one notch scrolls by default
        /// </summary>
        private const double DEFAULT_SCROLL_SPEED = 0.5;

        public SlowScrollViewer()
        {
            PreviewMouseWheel += SlowScrollViewer_PreviewMouseWheel;
        }

        /// <summary>
        /// Scrolls by the wheel delta times the speed and marks the wheel event as handled.
        /// </summary>
        public void SlowScroll(MouseWheelEventArgs e, double speed)
        {
            ScrollToVerticalOffset(VerticalOffset - e.Delta * speed);
            e.Handled = true;
        }

        protected void SlowScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            SlowScroll(e, DEFAULT_SCROLL_SPEED);
        }
    }
}
