/*
 * Whitelist version of the blacklist dialog: the same base class, with the grid and search-box
 * overrides pointed at the whitelist controls instead.
 */
#pragma warning disable CS0657

using System.Windows;
using System.Windows.Controls;
using Sollenix.UI.Controls;
using Sollenix.UI.Extension;

namespace Sollenix.View.Dialogs
{
    /// <summary>
    /// Interaction logic for ParentalControlWhitelistDialog.xaml
    /// </summary>
    public partial class ParentalControlWhitelistDialog : BaseParentalDialogControl
    {
        #region Properties

        protected override DataGrid ParentalControlDataGrids => WhiteListDataGrid;

        protected override TextBox TextBoxFocusedOnControlFKeyDown => WhiteListSearchBox;

        #endregion

        #region Constructor
        public ParentalControlWhitelistDialog()
        {
            // WhiteListDataGrid and WhiteListSearchBox are assigned here, so both overrides return
            // null until this call completes.
            InitializeComponent();
        }

        #endregion
    }
}
#pragma warning restore CS0657
