/*
 * Sets a ListCollectionView filter after ending any pending add or edit, and logs rather than
 * throws on failure; FinalizeCollectionView reuses it with a null filter.
 */
using System;
using System.Windows.Data;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Helpers
{
    public static class ListCollectionViewHelper
    {
        public static void FinalizeCollectionView(ListCollectionView list)
        {
            // A null predicate removes filtering, so the view shows every item again.
            SetFilterQuietly(list, null);
        }

        /// <summary>
        /// This method avoids some "Cannot change Filter/Sorting during an AddNew of EditItem transaction" exceptions.
        /// </summary>
        public static void SetFilterQuietly(this ListCollectionView list, Predicate<object> filter)
        {
            try
            {
                if (list == null)
                {
                    return;
                }

                // The pending new item is committed before any pending edit, and both before
                // Filter changes.
                if (list.IsAddingNew)
                {
                    Logger.Verbose(@"View.Wnd_CBChanged(): View.IsAddingNew = true => View.CommitNew()");
                    list.CommitNew();
                }
                if (list.IsEditingItem)
                {
                    Logger.Verbose(@"View.Wnd_CBChanged(): View.IsEditingItem = true => View.CommitEdit()");
                    list.CommitEdit();
                }

                list.Filter = filter;
            }
            catch (Exception ex)
            {
                // Failures from committing or filtering are only logged, so the caller cannot tell
                // the filter was left unchanged.
                Logger.QuietWarn(ex, "Failed to set the list filter");
            }
        }
    }
}
