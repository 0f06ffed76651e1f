using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

namespace SolleNix.Utils.Collections
{
    /// <summary>
    /// ObservableCollection that raises reset notifications for range operations.
    /// </summary>
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        private bool UseResetCollectionChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RangeObservableCollection()
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RangeObservableCollection(List<T> list) : base(list)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RangeObservableCollection(IEnumerable<T> collection) : base(collection)
        { }

        /// <summary>
        /// Fires the CollectionChanged event via a reset event arg
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Only collection-change events are rewritten; property-change notifications pass
            // through unchanged.
            if (UseResetCollectionChanged)
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            else
                base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Adds any number of items to the collection, raising reset notifications instead of per-item add notifications
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddRange(IEnumerable<T> list)
        {
            // Checked before the flag is set, so a null argument leaves normal notifications in
            // place.
            if (list == null) throw new ArgumentNullException("list");

            UseResetCollectionChanged = true;

            // Each Add still raises its own event, sent as a Reset so listeners re-read the whole
            // list.
            foreach (var item in list) Add(item);

            UseResetCollectionChanged = false;
        }

        /// <summary> 
        /// Removes count items starting at index, raising reset notifications. 
        /// </summary> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveRangeAt(int index, int count)
        {
            UseResetCollectionChanged = true;
            // The same index is reused because later items shift down: index 2, count 3 on a..f
            // removes c, d, e.
            for (var i = 0; i < count; i++) RemoveAt(index);
            UseResetCollectionChanged = false;
        }
    }
}
