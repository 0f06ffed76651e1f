namespace Sollenix.View.Dialogs
{
	using System.Windows;

	using Sollenix.UI.Controls;

	/// <summary>
	/// Interaction logic for ProgressDialog.xaml
	/// </summary>
	public partial class ProgressDialog : BaseDialogControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressDialog"/> class.
        /// </summary>
        public ProgressDialog()
        {
            InitializeComponent();
        }

        private void ProgressDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Keyboard focus starts on the progress text once the dialog has loaded.
            ProgressText.Focus();
        }
    }
}
