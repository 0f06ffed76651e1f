/*
 * Code-behind for a dialog derived from BaseDialogControl; its constructor only loads the XAML
 * through InitializeComponent.
 */
using System.Windows;
using Sollenix.UI.Controls;

namespace Sollenix.View.Dialogs
{
    /// <summary>
    /// Interaction logic for ReleaseNotesDialog.xaml
    /// </summary>
    public partial class ReleaseNotesDialog : BaseDialogControl
    {
        public ReleaseNotesDialog()
        {
            InitializeComponent();
        }
    }
}
