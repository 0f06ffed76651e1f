/*
 * Code-behind for a dialog that edits a grid of stealth URL parameters, with Ctrl+F directed to
 * the search box. The add button appends a blank parameter, or reuses the grid's new-item
 * placeholder row, and opens its first cell for editing. The delete button cancels any pending
 * edit or addition and then removes the view's current item. Both handlers require the grid's
 * ItemsSource to be a ListCollectionView; otherwise they log an error and return. Any exception is
 * caught and logged rather than rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using SolleNix.Utils.Common;
using static Sollenix.Commons.Lang.ExceptionUtils;
using SolleNix.Utils.Logging;
using SolleNix.Utils.UI.Wpf;

using Sollenix.Model;
using Sollenix.UI.Controls;
using Sollenix.UI.Model;

namespace Sollenix.View.Dialogs
{
    /// <summary>
    /// The interaction logic for StealthUrlParametersViewDialog.xaml
    /// </summary>
    public partial class StealthUrlParametersViewDialog : BaseDialogControl
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public StealthUrlParametersViewDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Protected properties

        /// <inheritdoc />
        protected override TextBox TextBoxFocusedOnControlFKeyDown => SearchBox;

        #endregion

        #region Event handlers

        /// <summary>
        /// Called when add item button is clicked.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        void AddItemButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(StrippedUrlParamDataGrid.ItemsSource is ListCollectionView listCollectionView))
                {
                    Logger.Error("Error on add parental control black list item, can't convert item source to list collection view.");
                    return;
                }

                // A new row starts with an empty Parameter, so the user types the value in the
                // cell opened below.
                object newItem = new StealthUrlParameterUI { Parameter = string.Empty };

                // When the grid's only row is its new-item placeholder, whose ToString gives
                // "{NewItemPlaceholder}", that row becomes the edit target and no item is added to
                // the view.
                if (StrippedUrlParamDataGrid.Items.Count == 1 && "{NewItemPlaceholder}" == StrippedUrlParamDataGrid.Items[0].ToString())
                {
                    newItem = StrippedUrlParamDataGrid.Items[0];
                }
                else
                {
                    listCollectionView.AddNewItem(newItem);
                }

                // The grid takes logical and keyboard focus before the current cell is set, so the
                // edit begins inside the grid.
                StrippedUrlParamDataGrid.Focus();
                Keyboard.Focus(StrippedUrlParamDataGrid);

                // Editing starts in the first column of the target row.
                StrippedUrlParamDataGrid.CurrentCell = new DataGridCellInfo(newItem, StrippedUrlParamDataGrid.Columns[0]);
                StrippedUrlParamDataGrid.BeginEdit();
                StrippedUrlParamDataGrid.ScrollIntoView(newItem);
            }
            catch (Exception ex)
            {
                Logger.Error("Error on add parental control black list item: {0}", ex.FormatException());
            }
        }

        /// <summary>
        /// Called when add delete button is clicked.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        void DeleteItemButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(StrippedUrlParamDataGrid.ItemsSource is ListCollectionView listCollectionView))
                {
                    Logger.Error("Error on delete parental control black list item, can't convert item source to list collection view.");
                    return;
                }

                // ListCollectionView throws on Remove while an edit or an addition is still open,
                // so both are cancelled first.
                listCollectionView.CancelEdit();
                listCollectionView.CancelNew();

                // The removed item is the view's current item, not necessarily the row holding the
                // clicked button.
                var item = listCollectionView.CurrentItem;
                StrippedUrlParamDataGrid.ScrollIntoView(item);
                listCollectionView.Remove(item);
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot delete black list item: {0}", ex.FormatException());
            }
        }
        #endregion
    }
}
