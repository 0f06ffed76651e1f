/*
 * Code-behind for the password-protection settings dialog, which only loads its XAML on top of the
 * shared base dialog.
 */
using System.Windows.Controls;
using Sollenix.Commons.Utils;
using Sollenix.Core;
using Sollenix.UI.Controls;

namespace Sollenix.View.Dialogs
{
    /// <summary>
    /// Interaction logic for PasswordProtectionSettingsDialog.xaml
    /// </summary>
    public partial class PasswordProtectionSettingsDialog : BaseDialogControl
    {
        #region Constructor

        public PasswordProtectionSettingsDialog()
        {
            InitializeComponent();
        }

        #endregion
    }
}
