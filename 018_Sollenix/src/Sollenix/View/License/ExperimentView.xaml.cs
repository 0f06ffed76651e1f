/*
 * Code-behind for a license window whose button closes it. On closing, an expired license (per the
 * view model) brings a Yes/No question: Yes shuts the app down, No cancels the close. Otherwise
 * the main window is shown. A static flag, shared by all instances and guarded by one lock, marks
 * a close in progress so the button handler can skip calling Close. The window can also be dragged
 * by its header.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sollenix.CustomWindows.ChromeWindow;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Windows;
using Sollenix.ViewModel.License;

namespace Sollenix.View.License
{
    public partial class ExperimentView : WindowWithGlow
    {
        /// <summary>
        /// Shared by every instance. The property accessors take this lock again while the closing
        /// handler already holds it, which works because Monitor locks are reentrant on the same
        /// thread.
        /// </summary>
        private static readonly object SyncRoot = new object();
        private static bool isClosing;

        /// <summary>
        /// App is closing?
        /// </summary>
        public static bool IsClosing
        {
            get
            {
                lock (SyncRoot)
                {
                    return isClosing;
                }
            }
            private set
            {
                lock (SyncRoot)
                {
                    isClosing = value;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExperimentView"/> class.
        /// </summary>
        public ExperimentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowWithGlow_OnClosed(object sender, EventArgs e)
        {
            // Only raised when the closing handler did not cancel the close.
            WindowsTools.SetSystemTimerResolution(0x2625A);
        }

        /// <summary>
        /// Header mouse left button down event handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Args</param>
        private void HeaderOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            WpfUtils.DragMoveQuietly(this, e);
        }

        /// <summary>
        /// Окошко закрывается
        /// </summary>
        private void ExperimentView_OnClosing(object sender, CancelEventArgs e)
        {
            lock (SyncRoot)
            {
                IsClosing = true;

                // Assumes DataContext is an ExperimentViewModel; any other non-null value makes
                // this cast throw.
                if (((ExperimentViewModel)DataContext).IsLicenseExpired)
                {
                    if ((MessageBoxEx.Show("SolleNix", Sollenix.UI.Properties.Resources.ExperimentCloseQuestionText, MessageBoxButton.YesNo, null, true) == MessageBoxResult.Yes))
                    {
                        IsClosing = false;
                        App.CloseApp(false, false);
                    }
                    else
                    {
                        // Keeps the window open. The flag is reset so the next close attempt asks
                        // the question again.
                        e.Cancel = true;
                        IsClosing = false;
                    }
                }
                else
                {
                    IsClosing = false;
                    App.ShowMainWindow();
                }
            }
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            lock (SyncRoot)
            {
                if (IsClosing)
                {
                    return;
                }
            }

            Close();

        }
    }
}
