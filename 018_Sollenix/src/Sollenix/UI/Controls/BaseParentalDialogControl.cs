namespace Sollenix.UI.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Sollenix.Helpers;
    using Sollenix.UI.Model;

    using SolleNix.Utils.Common;
    using SolleNix.Utils.Logging;
    using SolleNix.Utils.UI.Wpf;

    /// <summary>
    /// Derived dialogs supply the grid. Add and delete work only when its ItemsSource is a
    /// ListCollectionView; otherwise they just log an error.
    /// </summary>
    public abstract class BaseParentalDialogControl : BaseDialogControl
    {
        protected abstract DataGrid ParentalControlDataGrids { get; }

        protected void AddClick(object sender, RoutedEventArgs e)
        {
            // Failures are logged and not rethrown, so a failed add leaves the grid as it was.
            try
            {
                // get list item source
                var listCollectionView = ParentalControlDataGrids.ItemsSource as System.Windows.Data.ListCollectionView;

                // check is collection view
                if (listCollectionView != null)
                {
                    // create new item object
                    object newItem = new ParentalControlListedDomainUI { Domain = string.Empty };

                    // if only the new item placeholder is on the list - edit it instead of adding a new object
                    if (ParentalControlDataGrids.Items.Count == 1 &&
                        "{NewItemPlaceholder}" == ParentalControlDataGrids.Items[0].ToString())
                    {
                        // The placeholder is recognised by its ToString text, and only when it is
                        // the sole row. With any real rows present, a new item is always added
                        // explicitly.
                        newItem = ParentalControlDataGrids.Items[0];
                    }
                    else
                    {
                        // add new object to list
                        listCollectionView.AddNewItem(newItem);
                    }

                    // focus to DataGrid
                    ParentalControlDataGrids.Focus();
                    // The grid takes keyboard focus before the current cell is set and editing
                    // begins, so typing goes into the new row's first cell.
                    Keyboard.Focus(ParentalControlDataGrids);

                    // move cell to new item
                    ParentalControlDataGrids.CurrentCell = new DataGridCellInfo(newItem, ParentalControlDataGrids.Columns[0]);

                    // set begin edit
                    ParentalControlDataGrids.BeginEdit();

                    // scroll to new item object
                    ParentalControlDataGrids.ScrollIntoView(newItem);
                }
                else
                {
                    // on errors return err message to log
                    Logger.Error("Error on add parental control list item, can't convert item source to list collection view.");
                }
            }
            catch (Exception ex)
            {
                // return err message to log
                Logger.Error("Error on add parental control list item: {0}", StringUtils.FormatException(ex));
            }
        }

        protected void DeleteClick(object sender, RoutedEventArgs e)
        {
            // Any pending edit or add is cancelled first because ListCollectionView.Remove throws
            // while an AddNew or EditItem transaction is open.
            try
            {
                // get items collection source
                var listCollectionView = ParentalControlDataGrids.ItemsSource as System.Windows.Data.ListCollectionView;

                // check item object
                if (listCollectionView != null)
                {
                    // remove cell edit status
                    listCollectionView.CancelEdit();

                    // remove new item status
                    listCollectionView.CancelNew();

                    // get item from list by index
                    var item = listCollectionView.CurrentItem;

                    // scroll to the current item
                    ParentalControlDataGrids.ScrollIntoView(listCollectionView.CurrentItem);

                    // delete item from list
                    listCollectionView.Remove(item);
                }
                else
                {
                    // on errors return err message to log
                    Logger.Error("Error on delete parental control list item, can't convert item source to list collection view.");
                }
            }
            catch (Exception ex)
            {
                // return err message to log
                Logger.Error("Cannot delete list item: {0}", StringUtils.FormatException(ex));
            }
        }

        protected void DataGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only keys from a cell or from the grid itself are handled. A text box editing a cell
            // keeps its own Ctrl+C and Ctrl+V.
            if (!(e.OriginalSource is DataGridCell || e.OriginalSource is DataGrid))
            {
                return;
            }

            if (KeyboardHelper.IsCtrlWithKey(e, Key.C))
            {
                WpfUtils.Copy((DataGrid)sender);
                // Marking the event handled stops the grid's built-in copy from also running.
                e.Handled = true;
            }
            else if (KeyboardHelper.IsCtrlWithKey(e, Key.V))
            {
                // Clipboard text is turned into domain items by the converter before being added.
                WpfUtils.Paste((DataGrid)sender, ParentalControlListedDomainUI.ConvertToParentalControlListedDomainUIList);
                e.Handled = true;
            }
        }
    }
}
