/*
 * Code-behind for the userscript install dialog: the constructor loads the XAML, and two handlers
 * move focus between the install path box and the install button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Runtime.CompilerServices;
using SolleNix.Utils.UI.Wpf;
using Sollenix.UI.Controls;

namespace Sollenix.View.Dialogs
{
    #pragma warning disable 1591

    /// <summary>
    /// Interaction logic for UserscriptInstallDialog.xaml
    /// </summary>
    public partial class UserscriptInstallDialog : BaseDialogControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserscriptInstallDialog()
        {
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InstallPathTextBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Puts focus on the path box when it loads, so the user can edit the path without
            // clicking.
            WpfUtils.ShiftFocusToFrameworkElement(InstallPathTextBox);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InstallButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Focuses the path box and then the button, in that order, so focus leaves
            // InstallPathTextBox. A TextBox binding with WPF's default LostFocus trigger then
            // pushes its text before the click is handled.
            WpfUtils.ShiftFocusToFrameworkElement(InstallPathTextBox);
            WpfUtils.ShiftFocusToFrameworkElement(InstallButton);
        }
    }
}
