using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Sollenix.UI.Model;
using SolleNix.Utils.Common;
using static Sollenix.Commons.Lang.ExceptionUtils;
using SolleNix.Utils.Logging;

namespace Sollenix.View.Dialogs {
    /// <summary>
    /// Interaction logic for ExclusionsView.xaml
    /// </summary>
    public partial class ExclusionsView {
        #region Public properties
        /// <summary>
        /// Ctrl+F moves focus to the search box above the grid.
        /// </summary>
        protected override TextBox TextBoxFocusedOnControlFKeyDown => SearchBox;
        #endregion

        #region Constructors
        public ExclusionsView() {
            InitializeComponent();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Handler for adding exclusions button click.
        /// Adds new item to the list of exclusions and focus on this item.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event argument</param>
        private void AddButton_Click(object sender, RoutedEventArgs e) {
            try {
                // Adding and removing go through the view, so any other source is logged and
                // ignored.
                if (!(ExclusionDataGrid.ItemsSource is ListCollectionView itemSourceView)) {
                    Logger.Error("Error on add exclusion, can't convert item source to list collection view.");
                    return;
                }

                // With CanUserAddRows the new-item placeholder is the last entry, so the
                // second-to-last entry is the last real exclusion.
                var itemsCount = ExclusionDataGrid.Items.Count;
                if (itemsCount > 1) {
                    var secondToLast = (HttpsExclusionUI)ExclusionDataGrid.Items[itemsCount - 2];
                    if (string.IsNullOrEmpty(secondToLast.Domain)) {
                        Logger.Verbose("The last existing https exclusion has an empty domain, so remove it before adding a new HttpsExclusionUI ");
                        // A blank row left by an earlier add is discarded, so repeated clicks
                        // don't stack empty exclusions.
                        itemSourceView.MoveCurrentToLast();
                        RemoveCurrentItem(itemSourceView);
                    }
                }

                // Editing the placeholder's Domain cell makes the grid create the new row; the
                // grid needs keyboard focus for the edit to start.
                ExclusionDataGrid.ScrollIntoView(CollectionView.NewItemPlaceholder);
                ExclusionDataGrid.Focus();
                Keyboard.Focus(ExclusionDataGrid);
                ExclusionDataGrid.CurrentCell = new DataGridCellInfo(CollectionView.NewItemPlaceholder, ExclusionDataGrid.Columns[0]);
                ExclusionDataGrid.BeginEdit();
            } catch (Exception ex) {
                Logger.Error("Error on add filter rule: {0}", ex.FormatException());
            }
        }

        /// <summary>
        /// Handler for deleting exclusions button click.
        /// Scrolls to the selected item and deletes it from the list of exclusions.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event argument</param>
        private void RemoveButton_Click(object sender, RoutedEventArgs e) {
            if (!(ExclusionDataGrid.ItemsSource is ListCollectionView itemSourceView)) {
                Logger.Error("Error on delete exclusion, can't convert item source to list collection view.");
                return;
            }

            // No current item means no row is selected.
            if (itemSourceView.CurrentItem == null) {
                Logger.Error("Error on delete exclusion, current item is null.");
                return;
            }

            ExclusionDataGrid.ScrollIntoView(itemSourceView.CurrentItem);
            RemoveCurrentItem(itemSourceView);
        }

        /// <summary>
        /// Cancels pending edits and removes the current item of the view.
        /// </summary>
        /// <param name="itemSourceView">Collection view of the exclusions</param>
        private void RemoveCurrentItem(ListCollectionView itemSourceView) {
            try {
                // ListCollectionView.Remove throws while an add or edit is pending, so both are
                // cancelled first.
                itemSourceView.CancelEdit();
                itemSourceView.CancelNew();
                itemSourceView.Remove(itemSourceView.CurrentItem);
            } catch (Exception ex) {
                Logger.Error("Cannot delete https exclusion: {0}", ex.FormatException());
            }
        }
        #endregion
    }
}
