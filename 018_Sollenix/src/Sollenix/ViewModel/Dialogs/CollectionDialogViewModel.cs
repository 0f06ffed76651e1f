/*
 * Loads a subclass-supplied list of strings into an observable collection of editable items and
 * shows it as a filterable ListCollectionView for a dialog grid. On the preferred action it writes
 * the items back as a de-duplicated string list. Subclasses supply the source strings (GetList),
 * the write-back (SetList) and the string-to-item conversion (GetT). The List getter builds the
 * collection on first access and subscribes OnCollectionChanged, which wires ItemEndEdit handlers,
 * raises change notifications and removes blank rows. OnDispose undoes that subscription and
 * finalizes the view.
 */
namespace Sollenix.ViewModel.Dialogs
{
    using SolleNix.Utils.Collections;
    using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
    using AbstractEditableObject = SolleNix.Utils.Wpf.AbstractEditableObject;
    using SolleNix.Utils.UI.Wpf;

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Threading;

    using Sollenix.Helpers;

    /// <summary>
    ///     Base window view model
    /// </summary>
    public abstract partial class CollectionDialogViewModel<T> : DialogViewModel
        where T : AbstractEditableObject
    {
        #region Constants

        /// <summary>
        /// The SelectedItem setter compares the selected object's ToString against this text to
        /// tell the grid's new-row placeholder apart from real items.
        /// </summary>
        public const string NEW_ITEM_PLACEHOLDER = "{NewItemPlaceholder}";

        #endregion

        #region Private fields

        /// <summary>
        /// Null until List is first read; after that it holds the one view that every member works
        /// with.
        /// </summary>
        private ListCollectionView listView;

        private string searchText;

        private bool isRealItemSelected;

        private object selectedItem;

        #endregion

        /// <summary>
        ///     Window title
        /// </summary>
        public abstract override string DisplayName { get; }

        #region Private methods (common)

        /// <summary>
        /// Source strings: they seed the collection, are the baseline that Preferred compares
        /// against, and are the fallback checked by IsSelectedFilterEmpty and HasSomethingToSave.
        /// </summary>
        protected abstract List<string> GetList();

        protected abstract void SetList(List<string> list);

        /// <summary>
        /// Builds one item from one source string while List fills its collection.
        /// </summary>
        protected abstract T GetT(string source);

        #endregion

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="CollectionDialogViewModel{T}" /> class.
        /// </summary>
        protected CollectionDialogViewModel(ViewModelBase parentViewModel, DialogChain dialogChain) : base(
            parentViewModel,
            dialogChain)
        {
        }

        #endregion

        #region Protected and private methods

        /// <summary>
        ///     Raises dispose
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            ((ObservableCollection<T>)List.SourceCollection).CollectionChanged -= this.OnCollectionChanged;

            Sollenix.Helpers.ListCollectionViewHelper.FinalizeCollectionView(List);
        }

        /// <summary>
        ///     Contains close preferred actions
        /// </summary>
        protected override void Preferred()
        {
            // Duplicates are dropped by text, first occurrence kept: items "a", "b", "a" give
            // ["a", "b"].
            List<string> list = ((ObservableCollection<T>)List.SourceCollection)
                    .DistinctBy(x => x.ToString()).Select(x => x.ToString()).ToList();
            // If the result equals the current source list (default comparison), the dialog closes
            // without calling SetList.
            if (CollectionUtils.CollectionsEquals(list, this.GetList(), null))
            {
                this.Close();
                return;
            }

            SetList(list);
            this.Close();
        }

        #endregion
        #region Public properties
        /// <summary>
        ///     Gets list of items
        /// </summary>
        public ListCollectionView List
        {
            get
            {
                if (listView != null)
                {
                    return listView;
                }

                // Runs once; later reads return the cached view.
                var collection = new ObservableCollection<T>();
                foreach (var source in GetList())
                {
                    collection.Add(this.GetT(source));
                }

                // The handler is attached after the initial items are added, so those adds do not
                // pass through OnCollectionChanged.
                collection.CollectionChanged += this.OnCollectionChanged;
                return listView = new ListCollectionView(collection);
            }
        }

        /// <summary>
        ///     Gets or sets searchbox text for the grid
        /// </summary>
        public string SearchText
        {
            get
            {
                return searchText;
            }

            set
            {
                // Setting the same text raises no notification and does not re-filter.
                if (searchText == value)
                {
                    return;
                }

                searchText = value;
                this.OnPropertyChanged("SearchText");
                ApplyFilter();
            }
        }

        #region Private filter methods
        /// <summary>
        ///     Apply filter to observable collection
        /// </summary>
        private void ApplyFilter()
        {
            // Assigning Filter makes the view re-evaluate every item against the current search
            // text.
            WpfUtils.RunOnUiThread(() => { listView.Filter = this.Filter; }, false, false, DispatcherPriority.Normal);
        }

        #endregion

        /// <summary>
        ///     Gets or sets flag is selected item real
        /// </summary>
        public bool IsRealItemSelected
        {
            get
            {
                return isRealItemSelected;
            }

            set
            {
                isRealItemSelected = value;
                this.OnPropertyChanged("IsRealItemSelected");
            }
        }

        /// <summary>
        ///     Gets or sets selected item
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return selectedItem;
            }

            set
            {
                selectedItem = value;
                this.OnPropertyChanged("SelectedItem");
                // HasSomethingToSave is re-raised so bindings that depend on it refresh together
                // with the selection.
                this.OnPropertyChanged("HasSomethingToSave");

                // ReSharper disable once PossibleNullReferenceException
                this.IsRealItemSelected = value != null && value.ToString() != NEW_ITEM_PLACEHOLDER;
            }
        }

        /// <summary>
        ///     Gets is selected filter is empty
        /// </summary>
        public bool IsSelectedFilterEmpty
        {
            get
            {
                // Any search text means the empty state is not reported, even if the filter hides
                // every row.
                if (!string.IsNullOrEmpty(this.SearchText))
                {
                    return false;
                }

                // An empty view with no search text counts as empty.
                if (List.Count == 0)
                {
                    return true;
                }

                // Otherwise emptiness is decided by the underlying items, and finally by the
                // source strings.
                if (((ObservableCollection<T>)List.SourceCollection).Count != 0)
                {
                    return false;
                }

                return GetList().Count == 0;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether list has not empty item
        /// </summary>
        public bool HasSomethingToSave
        {
            get
            {
                // True as soon as any item has non-empty text; otherwise true only if some source
                // string is non-empty.
                if (((ObservableCollection<T>)List.SourceCollection).Where(a => !string.IsNullOrEmpty(a.ToString()))
                        .Any())
                {
                    return true;
                }

                return !GetList().All(string.IsNullOrEmpty);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        ///     Handles collection changed event
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Added items get ItemEndEdit wired and removed ones are unwired, so each item in the
            // collection has a single subscription.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (T item in e.NewItems)
                {
                    item.ItemEndEdit += this.OnItemEndEdit;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (T item in e.OldItems)
                {
                    item.ItemEndEdit -= this.OnItemEndEdit;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // On Reset the handlers are detached by enumerating the view.
                foreach (T item in listView)
                {
                    item.ItemEndEdit -= this.OnItemEndEdit;
                }
            }

            // Both values depend on the collection, so they are re-raised after every change.
            this.OnPropertyChanged("IsSelectedFilterEmpty");
            this.OnPropertyChanged("HasSomethingToSave");

            // Items whose text is empty or a single space are treated as blank rows for the helper
            // to remove.
            Sollenix.Helpers.DataGridHelper.RemoveEmptyItemIfNeeded<T>(
                sender,
                e,
                a => a.ToString() == string.Empty || a.ToString() == " ");
        }

        #endregion

    }
}
