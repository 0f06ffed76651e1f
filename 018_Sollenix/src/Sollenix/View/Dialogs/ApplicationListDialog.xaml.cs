/*
 * Dialog code-behind that keeps dropped file paths on the list view's Tag, stops bring-into-view
 * scrolling from the grid, and toggles a button's context menu.
 */
namespace Sollenix.View.Dialogs
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using Sollenix.UI.Controls;

    /// <summary>
    /// Interaction logic for ApplicationListDialog.xaml
    /// </summary>
    public partial class ApplicationListDialog
    {
        protected override TextBox TextBoxFocusedOnControlFKeyDown => this.SearchBox;

        private void BrowsersListView_Drop(object sender, DragEventArgs e)
        {
            string[] files = null;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                files = (string[])e.Data.GetData(DataFormats.FileDrop);
            }

            if (files == null || !files.Any())
            {
                return;
            }

            // Only a non-empty path array replaces Tag; drops without file data keep the old
            // value.
            BrowsersListView.Tag = files;
        }

        private void Grid_OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking it handled stops the request from scrolling ancestors.
            e.Handled = true;
        }

        private void ShowContextMenuButton_OnClick(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element?.ContextMenu != null)
            {
                // A second click closes the menu the first opened.
                element.ContextMenu.IsOpen = !element.ContextMenu.IsOpen;
            }
        }
    }
}
