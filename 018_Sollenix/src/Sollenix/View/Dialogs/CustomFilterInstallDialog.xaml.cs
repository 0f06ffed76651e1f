/*
 * Code-behind for the custom filter install dialog. On load, the install path text box gets focus
 * directly and through WpfUtils.ShiftFocusToFrameworkElement. When the install button is pressed,
 * focus is shifted to the path box first and then to the button.
 */
namespace Sollenix.View.Dialogs
{
    using System.Windows;

    using Sollenix.UI.Controls;

    using SolleNix.Utils.UI.Wpf;

    /// <summary>
    /// Interaction logic for CustomFilterInstallDialog.xaml
    /// </summary>
    public partial class CustomFilterInstallDialog : BaseDialogControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomFilterInstallDialog"/> class.
        /// </summary>
        public CustomFilterInstallDialog()
        {
            InitializeComponent();
        }

        private void CustomFilterInstallDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            InstallPathTextBox.Focus();
            WpfUtils.ShiftFocusToFrameworkElement(InstallPathTextBox);
        }

        private void OnInstallButtonPressed(object sender, RoutedEventArgs e)
        {
            WpfUtils.ShiftFocusToFrameworkElement(InstallPathTextBox);
            WpfUtils.ShiftFocusToFrameworkElement(InstallButton);
        }
    }
}
