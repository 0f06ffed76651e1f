/*
 * DataGrid subclass that removes null entries from the added and removed item lists of each
 * selection change, before the base handler raises the event to subscribers.
 */
using System.Collections;
using System.Windows.Controls;

namespace Sollenix.UI.Controls
{
    /// <summary>
    /// Non-virtualized <see cref="DataGrid"/> that works correctly with UI Automation (see https://support.microsoft.com/kb/2151303/).
    /// </summary>
    public class AutomationSafeDataGrid : DataGrid
    {
        /// <inheritdoc />
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            RemoveNullItems(e.AddedItems);
            RemoveNullItems(e.RemovedItems);

            base.OnSelectionChanged(e);
        }

        private static void RemoveNullItems(IList items)
        {
            // Read-only lists cannot be changed, so they pass through unchanged, nulls included.
            if (items == null || items.IsReadOnly)
                return;

            // Walking backwards keeps the indices of unvisited items valid after RemoveAt; for [a,
            // null, null], index 2 is removed, then index 1, leaving [a].
            for (var i = items.Count - 1; i >= 0; --i)
            {
                if (items[i] == null)
                    items.RemoveAt(i);
            }
        }
    }
}
