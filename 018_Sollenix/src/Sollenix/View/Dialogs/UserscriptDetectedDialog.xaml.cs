/*
 * Code-behind for the userscript-detected dialog; it only loads its XAML layout over
 * BaseDialogControl.
 */
using System.Runtime.CompilerServices;
using Sollenix.UI.Controls;

namespace Sollenix.View.Dialogs
{
    #pragma warning disable 1591

    /// <summary>
    /// Interaction logic for UserscriptDetectedDialog.xaml
    /// </summary>
    public partial class UserscriptDetectedDialog : BaseDialogControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserscriptDetectedDialog()
        {
            // Builds the dialog's visual tree from markup.
            InitializeComponent();
        }
    }
}
