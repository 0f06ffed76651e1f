namespace SolleNix.CrashReporter.Wpf
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using CrashReporterUi;

    /// <summary>
    /// Window for show error to user
    /// </summary>
    public partial class ReportWindow
    {
        /// <summary>
        /// The lib resource dictionary.
        /// </summary>
        private static readonly ResourceDictionary libResourceDictionary = new ResourceDictionary
                                                                              {
                                                                                  Source =
                                                                                      new Uri("pack://application:,,,/SolleNix.CrashReporter;component/Wpf/ReportWindowResources.xaml", UriKind.RelativeOrAbsolute)
                                                                              };

        /// <summary>
        /// Inits a new instance of the <see cref="ReportWindow" /> class.
        /// </summary>
        public ReportWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the lib resource dictionary.
        /// </summary>
        public static ResourceDictionary LibResourceDictionary
        {
            get
            {
                return libResourceDictionary;
            }
        }

        /// <summary>
        /// Gets view model object
        /// </summary>
        private CrashReportViewModel ReportViewModel
        {
            get
            {
                // Cast fails if DataContext is not a CrashReportViewModel; the service sets it
                // before showing.
                return (CrashReportViewModel)this.DataContext;
            }
        }

        /// <summary>
        /// Handle the email click.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void AlsoRadioButtonChecked_Click(object sender, RoutedEventArgs e)
        {
            // Email fields are revealed only when no email is prefilled; otherwise they stay
            // collapsed.
            if (this.YourEmailTextBox.Text.Length == 0)
            {
                this.YourEmailTextBlock.Visibility = Visibility.Visible;
                this.YourEmailTextBox.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Message changed handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Args</param>
        private void MessageTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Pushes each edit into the view model, so the message is current when the dialog
            // closes.
            this.ReportViewModel.Message = ((TextBox)sender).Text;
        }

        /// <summary>
        /// Window closed event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void ReportWindow_OnClosed(object sender, EventArgs e)
        {
            // Calls Close from within the Closed handler of the same window.
            this.Close();
        }
    }
}
