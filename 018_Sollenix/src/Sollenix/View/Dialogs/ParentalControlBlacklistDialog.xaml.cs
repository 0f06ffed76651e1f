/*
 * Code-behind for the blacklist dialog, which hands the parental-dialog base class the search box
 * and data grid declared in its XAML.
 */
#pragma warning disable CS0657

using System.Windows;
using System.Windows.Controls;
using Sollenix.UI.Controls;

namespace Sollenix.View.Dialogs
{
    /// <summary>
    /// Interaction logic for ParentalControlBlacklistDialog.xaml
    /// </summary>
    public partial class ParentalControlBlacklistDialog : BaseParentalDialogControl
    {
        #region Properties

        protected override TextBox TextBoxFocusedOnControlFKeyDown => BlackListSearchBox;
        protected override DataGrid ParentalControlDataGrids => BlackListDataGrid;

        #endregion

        #region Constructor
        public ParentalControlBlacklistDialog()
        {
            // Creates the named XAML elements; until this runs, both overridden properties above
            // return null.
            InitializeComponent();
        }
        #endregion
    }
}
#pragma warning restore CS0657
