/*
 * Code-behind for the password dialog: the constructor loads the XAML, and a Loaded handler moves
 * focus to the password field so typing can begin at once.
 */
using System.Windows;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using Sollenix.UI.Controls;

namespace Sollenix.View.Dialogs
{
    #pragma warning disable 1591

    /// <summary>
    /// Interaction logic for PasswordEnterDialog.xaml
    /// </summary>
    public partial class PasswordEnterDialog : BaseDialogControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PasswordEnterDialog()
        {
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PasswordEnterDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Makes PasswordBox the focused element within the PasswordDialog focus scope; this
            // needs both XAML elements to exist.
            FocusManager.SetFocusedElement(PasswordDialog, PasswordBox);
        }
    }
}
