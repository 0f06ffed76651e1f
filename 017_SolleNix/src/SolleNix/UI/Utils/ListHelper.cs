namespace Sollenix.UI.Utils
{
    using System;
    using System.Collections.Generic;
    using SolleNix.Utils.Annotations;

    public static class ListHelper
    {
        #region Public static methods

        /// <summary>
        /// Adds or replaces the specified element in the specified index
        /// </summary>
        /// <param name="element">element to add or replace</param>
        /// <param name="predicate">predicate to check existing element in the list</param>
        public static void AddOrReplace<T>(IList<T> list, T element, Func<T, bool> predicate)
        {
            var foundIndex = 0;
            for (; foundIndex < list.Count; foundIndex++)
            {
                var item = list[foundIndex];
                if (predicate(item))
                {
                    break;
                }
            }

            if (foundIndex == list.Count)
            {
                list.Add(element);
            }
            else
            {
                list[foundIndex] = element;
            }
        }

        /// <summary>
        /// Removes existing items of the specified range
        /// </summary>
        /// <param name="predicate">predicate to remove</param>
        /// <param name="toRemoveCount">count that should be removed; removes all if is <code>null</code></param>
        public static void RemoveExistingItems<T>(IList<T> list, Func<T, bool> predicate, int? toRemoveCount = null)
        {
            var removedCount = 0;
            // After RemoveAt, the index is stepped back so the element that shifts into this slot
            // is still tested.
            for (var i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                {
                    list.RemoveAt(i);
                    removedCount++;
                    i--;

                    // A null count removes every match. A limit of 0 or less still removes the
                    // first match, because the check runs only after a removal.
                    if (toRemoveCount.HasValue && removedCount >= toRemoveCount)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Moves item at position matching predicate
        /// </summary>
        public static void MoveIfExists<T>(IList<T> list, [NotNull] Func<T, bool> predicate, int newIdx)
        {
            int? sourceIdx = null;
            for (var i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                {
                    sourceIdx = i;
                    break;
                }
            }

            if (!sourceIdx.HasValue)
            {
                return;
            }

            var item = list[sourceIdx.Value];
            list.RemoveAt(sourceIdx.Value);
            list.Insert(newIdx, item);
        }

        #endregion
    }
}
