/*
 * Click handlers for a dialog's data grid of HTTPS exclusion rows. One appends a new row and opens
 * it for editing, and the other removes the current row. Both act only when the grid's ItemsSource
 * is a ListCollectionView, and both log and swallow any exception.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Sollenix.Commons.Utils;
using Sollenix.UI.Model;

namespace Sollenix.View.Dialogs
{
    public partial class HttpsExclusionsView
    {
        private void AddButtonClick(object sender, RoutedEventArgs args)
        {
            try
            {
                var view = HttpsExclusionDataGrid.ItemsSource as ListCollectionView;
                if (view == null)
                {
                    Logger.Error("HttpsExclusionsView.AddButtonClick(): The ListView with exclusions has no editable items source");
                    return;
                }
                // The row is added through the view so it stays pending as a new item; setting the
                // first column of that row as the current cell tells BeginEdit which cell to edit.
                var rule = new HttpsExclusionUI();
                view.AddNewItem(rule);
                HttpsExclusionDataGrid.Focus();
                Keyboard.Focus(HttpsExclusionDataGrid);
                HttpsExclusionDataGrid.CurrentCell = new DataGridCellInfo(rule, HttpsExclusionDataGrid.Columns[0]);
                HttpsExclusionDataGrid.BeginEdit();
                HttpsExclusionDataGrid.ScrollIntoView(rule);
            }
            catch (Exception ex)
            {
                Logger.Error("HttpsExclusionsView.AddButtonClick(): An error occurred while add exclusion to the ListView with exclusions: {0}", StringUtils.FormatException(ex));
            }
        }

        private void RemoveButtonClick(object sender, RoutedEventArgs args)
        {
            try
            {
                var view = HttpsExclusionDataGrid.ItemsSource as ListCollectionView;
                if (view == null)
                {
                    return;
                }
                Logger.Error("HttpsExclusionsView.RemoveButtonClick(): Removing exclusion from the ListView with exclusions");
                // Any open edit or uncommitted new row is cancelled first, since
                // ListCollectionView.Remove throws while an add or edit transaction is open.
                view.CancelEdit();
                view.CancelNew();
                HttpsExclusionDataGrid.ScrollIntoView(view.CurrentItem);
                view.Remove(view.CurrentItem);
            }
            catch (Exception ex)
            {
                Logger.Error("HttpsExclusionsView.RemoveButtonClick(): An error occurred while remove exclusion from the ListView with exclusions: {0}", StringUtils.FormatException(ex));
            }
        }
    }
}
