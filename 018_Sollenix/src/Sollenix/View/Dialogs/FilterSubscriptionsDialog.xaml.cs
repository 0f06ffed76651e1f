namespace Sollenix.View.Dialogs
{
    using System.Windows.Data;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Sollenix.UI.Controls;
    using Sollenix.UI.Model;
    using Sollenix.Helpers;

    /// <summary>
    /// Interaction logic for FilterSubscriptionsDialog.xaml
    /// </summary>
    public partial class FilterSubscriptionsDialog : BaseDialogControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterSubscriptionsDialog"/> class.
        /// </summary>
        public FilterSubscriptionsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Since we didn't name the search textbox in the form of <code>search_textbox_name</code>,
        /// we must to override this property to provide the search textbox on pressing CTRL + F.
        /// </summary>
        protected override TextBox TextBoxFocusedOnControlFKeyDown
        {
            get
            {
                return SearchBox;
            }
        }

        /// <summary>
        /// Space toggles IsEnabled on the grid's current item; any other key is ignored.
        /// </summary>
        private void FilterDataGridOnKeyUp(object sender, KeyEventArgs e)
        {
            if (!KeyboardHelper.IsSpace(e))
            {
                return;
            }

            // The current state is read first and then flipped. With no current item the check
            // returns false, and EnableFilter then changes nothing.
            if (this.CheckIsFilterEnabled())
            {
                this.DisableFilter();
                return;
            }

            this.EnableFilter();
        }

        private void EnableFilter()
        {
            // The item comes from the ListCollectionView's CurrentItem, not from SelectedItem. If
            // ItemsSource is another collection type or no row is current, nothing is changed.
            var selectedItem = (FilterDataGrid.ItemsSource as ListCollectionView)
                ?.CurrentItem as FilterInstallationInfoUI;
            if (selectedItem == null)
            {
                return;
            }
            selectedItem.IsEnabled = true;
        }

        private void DisableFilter()
        {
            var selectedItem = (FilterDataGrid.ItemsSource as ListCollectionView)
                ?.CurrentItem as FilterInstallationInfoUI;
            if (selectedItem == null)
            {
                return;
            }
            selectedItem.IsEnabled = false;
        }

        private bool CheckIsFilterEnabled()
        {
            var selectedItem = (FilterDataGrid.ItemsSource as ListCollectionView)
                ?.CurrentItem as FilterInstallationInfoUI;
            return selectedItem != null && selectedItem.IsEnabled;
        }
    }
}
