/*
 * Code-behind for the extended update dialog; it only loads its XAML layout on top of
 * BaseDialogControl.
 */
using Sollenix.UI.Controls;
using System.Runtime.CompilerServices;

namespace Sollenix.View.Dialogs
{
    #pragma warning disable 1591

    /// <summary>
    /// Interaction logic for ExtendedUpdateDialog.xaml
    /// </summary>
    public partial class ExtendedUpdateDialog : BaseDialogControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExtendedUpdateDialog()
        {
            // Builds the visual tree from the XAML markup.
            InitializeComponent();
        }
    }
}
