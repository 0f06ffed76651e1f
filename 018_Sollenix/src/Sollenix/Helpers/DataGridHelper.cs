using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Threading;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.Helpers
{
    /// <summary>
    /// Methods to work with DataGrid.
    /// </summary>
    public static class DataGridHelper
    {
        /// <summary>
        /// Removes empty items from the data grid bindings if needed.
        /// </summary>
        /// <typeparam name="T">Custom rule.</typeparam>
        /// <param name="sender">Sender.</param>
        /// <param name="notifyCollectionChangedEventArgs">Notify collection changed event args.</param>
        /// <param name="checkPredicate">Check predicate.</param>
        public static void RemoveEmptyItemIfNeeded<T>(
            object sender,
            NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs,
            Func<T, bool> checkPredicate)
        {
            // Only Add notifications are handled; removals, moves and resets leave the collection
            // untouched.
            if (notifyCollectionChangedEventArgs.Action != NotifyCollectionChangedAction.Add)
            {
                return;
            }

            var collection = sender as ObservableCollection<T>;
            if (collection == null)
            {
                return;
            }

            // Only the last two items are examined, and with fewer than two items nothing is
            // removed. For five items, Skip(3) keeps indexes 3 and 4.
            var checkedItemsLength = 2;
            var lastNotEmptyItems = collection.Skip(Math.Max(0, collection.Count() - checkedItemsLength)).ToList();
            if (lastNotEmptyItems.Count() < checkedItemsLength)
            {
                return;
            }

            var emptyItems = lastNotEmptyItems.Where(checkPredicate);

            var emptyItemIndexes = new List<int>();

            foreach (var item in emptyItems)
            {
                emptyItemIndexes.Add(collection.IndexOf(item));
            }

            // Removing from the highest index down keeps the other indexes valid; removing 3
            // before 4 would shift the item at 4 down to 3.
            emptyItemIndexes =
            emptyItemIndexes
                .OrderByDescending(i => i)
                .ToList();

            foreach (var itemsIndex in emptyItemIndexes)
            {
                if (collection.Count >= itemsIndex)
                {
                    WpfUtils.RunOnUiThread(() => collection.RemoveAt(itemsIndex), isAsync: false,
                        priority: DispatcherPriority.Normal);
                }
            }
        }

        /// <summary>
        /// Gets selected view indexes.
        /// </summary>
        /// <typeparam name="T">Custom rule.</typeparam>
        /// <param name="selectedItems">Selected items.</param>
        /// <param name="viewCount">View count.</param>
        /// <param name="getViewItemAt">The way to get a view item by index</param>
        /// <returns>List of indexes.</returns>
        public static List<int> GetSelectedViewIndexes<T>(IEnumerable selectedItems, int viewCount, Func<int, object> getViewItemAt)
        {
            // A set gives constant-time lookups; selected entries not of type T are dropped, and
            // duplicates collapse into one.
            var selectedSet = new HashSet<T>(selectedItems.OfType<T>());

            var indexes = new List<int>(selectedSet.Count);

            // Indexes come back in view order, ascending, not in selection order.
            for (var index = 0; index < viewCount; index++)
            {
                var item = getViewItemAt(index);

                if (item is T && selectedSet.Contains((T)item))
                    indexes.Add(index);
            }
            return indexes;
        }
    }
}
