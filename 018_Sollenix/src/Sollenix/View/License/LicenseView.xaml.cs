using Sollenix.Helpers;
using System.Windows;
using System.Windows.Input;


namespace Sollenix.View.License
{
    /// <summary>
    /// Interaction logic for LicenseView.xaml
    /// </summary>
    public partial class LicenseView
    {
        #region Construction

        public LicenseView()
        {
            InitializeComponent();
        }

        #endregion

        #region Handles events

        // If ESC was pressed, return to the summary view and stop further processing of the key
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // This is the tunnelling preview event, so Escape is caught here before the focused
            // control, such as BackButton, receives it.
            if (KeyboardHelper.IsEsc(e))
            {
                App.ShowSummaryView();
                // This also suppresses the bubbling KeyDown, so no child control reacts to Escape.
                e.Handled = true;
            }
        }

        // Set focus on header control when window is loaded
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            BackButton.Focus();
        }

        #endregion

    }
}
