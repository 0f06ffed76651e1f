using Sollenix.CustomWindows.ChromeWindow;
using Sollenix.Helpers;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Windows;
using System;
using System.Windows;
using System.Windows.Input;

namespace Sollenix.View.License
{
    /// <summary>
    /// Interaction logic for LicenseExpiredView.xaml
    /// </summary>
    public partial class LicenseExpiredView : WindowWithGlow
    {
        #region Construction

        public LicenseExpiredView()
        {
            InitializeComponent();
        }

        #endregion

        #region Handles windows events

        /// <summary>
        /// Runs on Closed rather than in the close button handler, so the timer reset happens
        /// however the window gets closed, not only through that button.
        /// </summary>
        private void WindowWithGlow_OnClosed(object sender, EventArgs e)
        {
            // This is a reset of the system timer to default for power delay optimizations to default state
            WindowsTools.SetSystemTimerResolution(156250);
        }

        // Handles Title Bar drag action.
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            WpfUtils.DragMoveQuietly(this, e);
        }

        // Handles CLOSE button click.
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closing raises Closed, which performs the timer reset.
            Close();
        }

        #endregion
    }
}
