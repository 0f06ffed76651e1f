/*
 * Shows the ad filter rules that belong to one selected filter, narrowed by a search text, and
 * lets the user export or import the user's own filter through file dialogs. A lazily built
 * collection view wraps the controller's rule collection, and each change of the selected filter
 * or the search text re-applies the same predicate to it. Picking the user filter (id 0) makes the
 * rules editable and enables export and import; every other filter is read only. The view model
 * subscribes to the controller while connected and rebuilds the view when the controller replaces
 * its rule collection.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Sollenix.UI.Model;
using Microsoft.Win32;
using Sollenix.Command;
using Sollenix.UI.Controllers.Interfaces;
using Sollenix.Commons.Lang;
using Sollenix.UI.Controllers;
using Sollenix.UI.Properties;

namespace Sollenix.ViewModel
{
    public sealed class AntibannerFiltersViewModel : ViewModelBase
    {
        /// <summary>
        /// Identifier of the user filter
        /// </summary>
        private const int UserFilterId = 0;

        #region Public Properties

        /// <summary>
        /// Antibanner filters list view source
        /// </summary>
        private CollectionViewSource _adFilterRulesViewSource;
        /// <summary>
        /// Built on first read from the controller's rule collection and rebuilt after the field is
        /// reset to null. Every read cancels any pending add or edit on the view, and the setters
        /// below read this property before assigning Filter. Without that, WPF throws if a filter
        /// is set during an AddNew or EditItem transaction.
        /// </summary>
        public CollectionViewSource AdFilterRulesViewSource
        {
            get
            {
                if (_adFilterRulesViewSource == null)
                {
                    _adFilterRulesViewSource = new CollectionViewSource
                    {
                        Source = ServiceController.Instance.AntibannerController.AdFilterRules
                    };
                    // Hides every rule until the predicate accepts it, so only the selected
                    // filter's rules appear.
                    _adFilterRulesViewSource.View.Filter = FilterRulesPredicate;
                }

                var editableCollectionView = _adFilterRulesViewSource.View as IEditableCollectionView;
                if (editableCollectionView != null)
                {
                    if (editableCollectionView.IsAddingNew)
                    {
                        editableCollectionView.CancelNew();
                    }

                    if (editableCollectionView.IsEditingItem)
                    {
                        editableCollectionView.CancelEdit();
                    }
                }

                return _adFilterRulesViewSource;
            }
        }

        /// <summary>
        /// Filter rules are read only
        /// </summary>
        private bool _isReadOnly;
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                if (_isReadOnly == value)
                {
                    return;
                }

                _isReadOnly = value;
                OnPropertyChanged("IsReadOnly");
            }
        }

        /// <summary>
        /// Filter rules search text
        /// </summary>
        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (_searchText == value)
                {
                    return;
                }

                _searchText = value;
                OnPropertyChanged("SearchText");

                OnPropertyChanged("IsResetSearchFilterButtonVisible");

                // Assigning Filter makes the view run the predicate again over all rules, so the
                // new search text takes effect at once.
                AdFilterRulesViewSource.View.Filter = FilterRulesPredicate;
            }
        }

        /// <summary>
        /// True if reset search filter button is visible.
        /// </summary>
        public bool IsResetSearchFilterButtonVisible
        {
            // Shown only while a non-empty search text is set; the search text setter raises a
            // change for this property so the button's visibility stays in sync.
            get { return !string.IsNullOrEmpty(_searchText); }
        }

        private bool _isExportImportEnabled;
        public bool IsExportImportEnabled
        {
            get { return _isExportImportEnabled; }
            set
            {
                if (_isExportImportEnabled == value)
                {
                    return;
                }

                _isExportImportEnabled = value;
                OnPropertyChanged("IsExportImportEnabled");
            }
        }

        /// <summary>
        /// Gets the antibanner filters list
        /// </summary>
        public List<AntibannerFilterUI> AntibannerFilters
        {
            get
            {
                // Puts enabled filters first, each group in ascending id order. With filters 0
                // (disabled), 2 and 3 (enabled), the sort gives [2, 3, 0].
                var filters = ServiceController.Instance.ProtectionController.AntibannerFilters.OrderByDescending(x => x.IsEnabled).ThenBy(x => x.FilterId).ToList();

                // Moves the user filter to the top. In the example, the index is 2, the insert
                // gives [0, 2, 3, 0], and removing index 3 leaves [0, 2, 3]. This needs a
                // non-empty list that contains id 0.
                if (filters[0].FilterId != UserFilterId)
                {
                    var index = filters.FindIndex(x => x.FilterId == UserFilterId);
                    filters.Insert(0, filters[index]);
                    filters.RemoveAt(index + 1);
                }

                return filters;
            }
        }

        /// <summary>
        /// Gets or sets selected ad filter
        /// </summary>
        private AntibannerFilterUI _selectedFilter;
        public AntibannerFilterUI SelectedFilter
        {
            get { return _selectedFilter; }
            set
            {
                // Equals handles a null current selection and skips the view refresh when the same
                // filter is set again.
                if (Equals(_selectedFilter, value))
                {
                    return;
                }

                _selectedFilter = value;

                OnPropertyChanged("SelectedFilter");

                AdFilterRulesViewSource.View.Filter = FilterRulesPredicate;

                // Only the user filter is writable, so selecting id 0 gives IsReadOnly false and
                // enables export and import. Any other id, such as 2, makes the rules read only
                // and disables both.
                IsReadOnly = !(_selectedFilter.FilterId == UserFilterId);
                IsExportImportEnabled = !IsReadOnly;
            }
        }

        /// <summary>
        /// ViewModel title
        /// </summary>
        public override string DisplayName { get { return Resources.MenuFilters; } }
        #endregion

        #region Private properties
        /// <summary>
        /// Filter rule filter function
        /// </summary>
        private bool FilterRulesPredicate(object o)
        {
            // Accepts a rule only if it belongs to the selected filter. With no search text, all
            // of that filter's rules pass; otherwise the rule text must contain the search text.
            // String.Contains is ordinal, so "Ads" does not match "ads".
            var rule = o as AdFilterRuleUI;
            if (rule == null)
            {
                return false;
            }

            if (rule.FilterId != SelectedFilter.FilterId)
            {
                return false;
            }

            if (string.IsNullOrEmpty(_searchText))
            {
                return true;
            }

            if (string.IsNullOrEmpty(rule.RuleText))
            {
                return false;
            }

            return (rule.RuleText.Contains(_searchText));
        }

        /// <summary>
        /// Resets search field
        /// </summary>
        private void ResetSearchFilter()
        {
            // Going through the property setter refreshes the view and hides the reset button,
            // which a plain field write would not do.
            SearchText = null;
        }

        /// <summary>
        /// Import
        /// </summary>
        private static void Import()
        {
            try
            {
                var openFileDialog = new OpenFileDialog { FileName = "UserFilter.txt", DefaultExt = ".txt", Filter = "Text documents (.txt)|*.txt" };
                var result = openFileDialog.ShowDialog();
                string filename;
                // ShowDialog returns a nullable bool and is true only when the user confirms, so a
                // cancelled dialog leaves the filter untouched. SafeFileName gives the chosen name
                // without its folder for the success message.
                if (result == true)
                {
                    filename = openFileDialog.FileName;
                    ServiceController.Instance.AntibannerController.ImportUserFilter(filename);
                    App.ShowInfoBalloon(Resources.ImportUserFilter_SuccessCaption, string.Format(Resources.ImportUserFilter_SuccessMessage, openFileDialog.SafeFileName));
                }
            }
            catch (Exception e)
            {
                // Any failure from the dialog or the controller import is logged and shown as an
                // error balloon, not passed on to the command caller.
                Logger.Warn("Antibanner filters view model: exception when importing filters. {0}.", StringUtils.FormatException(e));
                App.ShowErrorBalloon(Resources.ImportUserFilter_ErrorCaption, Resources.ImportUserFilter_ErrorMessage, e);
            }
        }

        /// <summary>
        /// Exports
        /// </summary>
        private static void Export()
        {
            try
            {
                var saveFileDialog = new SaveFileDialog { FileName = "UserFilter.txt", DefaultExt = ".txt", Filter = "Text documents (.txt)|*.txt" };
                var result = saveFileDialog.ShowDialog();
                // The export is written only after the user confirms a target path, and
                // SafeFileName puts just the file name in the message.
                if (result == true)
                {
                    var filename = saveFileDialog.FileName;
                    ServiceController.Instance.AntibannerController.ExportUserFilter(filename);
                    App.ShowInfoBalloon(Resources.ExportUserFilter_SuccessCaption, string.Format(Resources.ExportUserFilter_SuccessMessage, saveFileDialog.SafeFileName));
                }
            }
            catch (Exception e)
            {
                // Export failures are handled the same way as import failures: a warning in the
                // log and an error balloon.
                Logger.Warn("Antibanner filters view model: exception when exporting filters. {0}.", StringUtils.FormatException(e));
                App.ShowErrorBalloon(Resources.ExportUserFilter_ErrorCaption, Resources.ExportUserFilter_ErrorMessage, e);
            }
        }
        #endregion

        #region Commands
        private ICommand _exportUserFilterCommand;
        public ICommand ExportUserFilterCommand
        {
            // Each command is created on first access and cached, so bindings always get the same
            // instance.
            get { return _exportUserFilterCommand ?? (_exportUserFilterCommand = new DelegateCommand(Export)); }
        }

        private ICommand _importUserFilterCommand;
        public ICommand ImportUserFilterCommand
        {
            get { return _importUserFilterCommand ?? (_importUserFilterCommand = new DelegateCommand(Import)); }
        }

        /// <summary>
        /// Command starts when user clicks reset search filter button.
        /// </summary>
        private ICommand _resetSearchFilterCommand;
        public ICommand ResetSearchFilterCommand
        {
            get { return _resetSearchFilterCommand ?? (_resetSearchFilterCommand = new DelegateCommand(ResetSearchFilter)); }
        }

        #endregion

        #region Overrides

        protected override void OnConnected()
        {
            base.OnConnected();

            // Keeps the rule view in step with the controller while connected; OnDisconnected
            // removes this handler.
            ServiceController.Instance.AntibannerController.PropertyChanged += AntibannerController_PropertyChanged;
        }

        protected override void OnDisconnected()
        {
            base.OnDisconnected();

            // The service or its controller may already be gone at disconnect, so the handler is
            // removed only when both exist.
            if (ServiceController.Instance != null && ServiceController.Instance.AntibannerController != null)
            {
                ServiceController.Instance.AntibannerController.PropertyChanged -= AntibannerController_PropertyChanged;
            }
        }

        public override void Showed()
        {
            // Does nothing while the service is not connected.
            if (!ServiceController.Instance.IsConnected)
            {
                return;
            }

            // Off the UI thread, Initialize is invoked on the dispatcher and this method returns
            // without setting the selection itself. On the UI thread, the user filter is selected,
            // which also sets the read-only and export/import state.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(new Action(Initialize));
                return;
            }

            SelectedFilter =
                ServiceController.Instance.ProtectionController.AntibannerFilters.FirstOrDefault(x => x.FilterId == UserFilterId);
        }

        public override void Release()
        {
            // Forces a full garbage collection when the view is released.
            GC.Collect();
        }

        #endregion

        #region Events

        /// <summary>
        /// Detects AntibannerController Property changed
        /// </summary>
        private void AntibannerController_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to a replaced rule collection, because the view source is bound to that
            // collection instance.
            if (e.PropertyName != "AdFilterRules")
            {
                return;
            }

            if (!Application.Current.Dispatcher.CheckAccess())
            {
                // Re-enters this handler on the UI thread with the same arguments, because the
                // view and bindings must be touched there.
                Application.Current.Dispatcher.Invoke(new Action<object, PropertyChangedEventArgs>(AntibannerController_PropertyChanged), sender, e);
                return;
            }

            // Dropping the cached source makes the next read of the property build a new view over
            // the new collection, with the predicate attached again; the change notification makes
            // bindings do that read.
            _adFilterRulesViewSource = null;
            OnPropertyChanged("AdFilterRulesViewSource");
        }
        #endregion
    }
}
