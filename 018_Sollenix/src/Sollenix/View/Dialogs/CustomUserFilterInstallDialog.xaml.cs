namespace Sollenix.View.Dialogs
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Sollenix.UI.Controls;

    /// <summary>
    /// Interaction logic for CustomUserFilterInstallDialog.xaml
    /// </summary>
    public partial class CustomUserFilterInstallDialog : BaseDialogControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomUserFilterInstallDialog"/> class.
        /// </summary>
        public CustomUserFilterInstallDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hook for the enter key in the filter name text box. Shifts focus to the description field.
        /// </summary>
        /// <param name="sender"><see cref="sender"/></param>
        /// <param name="e"><see cref="KeyEventArgs"/></param>
        private void FilterNameTextBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Tab is caught as well as Return, so both keys move the user on to the description
            // field.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                FilterDescriptionTextBox.Focus();
                // Focus() gives logical focus; Keyboard.Focus also moves keyboard focus, so typing
                // lands in the description box.
                Keyboard.Focus(FilterDescriptionTextBox);
            }
        }

        /// <summary>
        /// The name field takes focus on load so the user can type in it at once.
        /// </summary>
        private void CustomUserFilterInstallDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            FilterNameTextBox.Focus();
            Keyboard.Focus(FilterNameTextBox);
        }
    }
}
