/*
 * Holds the filter editor's private state and helpers. These turn grid rows into rule objects,
 * react to a rule's enable toggle, confirm removal of a subscription, export and import the user
 * filter through file dialogs with a progress dialog, and finish converting a filter into a user
 * filter. The constructor runs four init steps in a fixed order and stops early if any of them set
 * _isError. Otherwise it subscribes to download-state changes and may ask whether to save pending
 * changes. Several handlers attach to PropertyChanged, and the flags _isFiltersDownloading,
 * _isFiltersBeingDownloaded and _isError decide which path each method takes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using Sollenix.Commons.Utils;
using Sollenix.UI;
using Sollenix.Controller;
using Sollenix.UI.ViewModel;
using Sollenix.UI.Model;
using Sollenix.UI.Command;
using Sollenix.UI.Service;
using Sollenix.UI.Properties;
using Sollenix.ViewModel.Dialogs;
using ICSharpCode.AvalonEdit.Document;

namespace Sollenix.ViewModel.AdblockerFilterEditor
{
    public partial class AdblockerFilterEditorViewModel : ViewModelBase, IReloadable
    {
        #region Private section

        #region Window preferences
        /// <summary>
        /// Read once from Settings.EditorFilter in the constructor and fixed for the life of the
        /// instance.
        /// </summary>
        private readonly string _filter;
        #endregion

        #region Converting data

        private IList<AdvancedSettingUI> _newAdvancedSettings;

        #endregion

        #region Data
        private readonly bool _isUserFilter;
        private bool _isRuleRemoved;
        /// <summary>
        /// Replaced as a whole by DoAfterProgressDialogConvert, which then raises a FilterRules
        /// change.
        /// </summary>
        private IList<FilterSubscriptionRuleUI> _filterRules;
        private List<FilterSubscriptionRuleUI> _removedFilterRules;

        #endregion

        #region Private methods

        /// <summary>
        /// Function converts filter rules, which from control grid, to FilterSubscriptionRuleUI list object.
        /// </summary>
        private IList<FilterSubscriptionRuleUI> GetPreparedFilterRules()
        {
            // Every built rule takes this subscription's FilterId, whatever FilterId the grid row
            // carries.
            var filter = _filterSubscription;
            var returnedFilters = new List<FilterSubscriptionRuleUI>();

            foreach (var item in FilterRules)
            {
                // Only null or empty text is skipped; a row of spaces passes and is kept with its
                // text trimmed to empty.
                if (string.IsNullOrEmpty(item.RuleText))
                    continue;

                // A new object is built instead of reusing the row, and only three values are
                // copied; for example, row text "  abc  " is stored as "abc".
                var filterRuleUI = new FilterSubscriptionRuleUI
                {
                    FilterId = filter.FilterId,
                    RuleText = item.RuleText.Trim(),
                    IsEnabled = item.IsEnabled
                };

                returnedFilters.Add(filterRuleUI);
            }

            return returnedFilters;
        }

        /// <summary>
        /// When rule was changed - columns which refers for this rule is enabled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RuleChanged(object sender, PropertyChangedEventArgs e)
        {
            // Senders of another type and every property except IsEnabled are ignored, so editing
            // a rule's text never triggers a state update.
            var sqlFilterRule = sender as FilterSubscriptionRuleUI;

            if (sqlFilterRule == null || e.PropertyName != "IsEnabled") return;

            if (sqlFilterRule.IsEnabled)
                EnableRules(new List<FilterSubscriptionRuleUI> { sqlFilterRule });
            else
                DisableRules(new List<FilterSubscriptionRuleUI> { sqlFilterRule });
        }

        /// <summary>
        /// Enabling filter rules
        /// </summary>
        /// <param name="rules">Filter rules for enabling</param>
        private void EnableRules(List<FilterSubscriptionRuleUI> rules)
        {
            // A null or empty list does nothing.
            if (rules == null || rules.Count == 0) return;

            // Only the first rule's FilterId is used for the lookup; SingleOrDefault throws if two
            // subscriptions share that id.
            var filter = FilterSubscriptions.SingleOrDefault(fil => fil.FilterId == rules[0].FilterId);

            // Nothing is sent unless the found subscription is the one this editor is showing.
            if (filter == null || filter.FilterId != FilterId)
                return;

            // The whole subscription is passed to the service, not the individual rules.
            _filterService.UpdateFilterSubscriptionState(filter);
        }

        /// <summary>
        /// Disabling filter rules
        /// </summary>
        /// <param name="rules">Filter rules for disabling</param>
        private void DisableRules(List<FilterSubscriptionRuleUI> rules)
        {
            // Same guards and lookup as EnableRules, including the match against the editor's
            // FilterId.
            if (rules == null || rules.Count == 0) return;

            var filter = FilterSubscriptions.SingleOrDefault(fil => fil.FilterId == rules[0].FilterId);

            if (filter == null || filter.FilterId != FilterId)
                return;

            _filterService.UpdateFilterSubscriptionState(filter);
        }

        /// <summary>
        /// Resettings tooltips state
        /// </summary>
        private void ResetTooltips()
        {
            // Both the shown and the showing flag are cleared for each of the two tooltips, so
            // either tooltip can appear again.
            _isWhitelistRuleTooltipShown = false;
            _isWhitelistRuleTooltipShowing = false;

            _isRuleSyntaxTooltipShowned = false;
            _isRuleSyntaxTooltipShowing = false;
        }

        /// <summary>
        /// Removes selected filter
        /// </summary>
        private void RemoveFilter(FilterSubscriptionUI filter)
        {
            // Only a Yes answer removes the subscription; No or closing the box leaves it in
            // place.
            if (MessageBox.Show(Resources.AdblockerDialogRemoveFilterDescription, Resources.AdblockerDialogRemoveFilterTitle,
            MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                _filterService.RemoveFilterSubscription(filter);
            }
        }

        /// <summary>
        /// Function is executed when the user click on the "Yes" in the confirmation dialog.
        /// </summary>
        public void DoAfterProgressDialogConvert()
        {
            // Moves from the downloading state to the being-downloaded state and raises
            // ProgressText so the bound progress text refreshes.
            _isFiltersDownloading = false;
            _isFiltersBeingDownloaded = true;
            OnPropertyChanged("ProgressText");

            IList<FilterSubscriptionRuleUI> rules;
            try
            {
                // A failed conversion is only logged; the method still goes on to read the rules.
                _filterService.ConvertToUserFilter(FilterId);
            }
            catch (Exception ex)
            {
                Logger.Error("Error while converting filter to AdblockerFilterEditor. filterId: {0}. Error: {1}.", FilterId, ex);
            }

            try
            {
                // If reading fails, the method logs and returns, leaving _isFiltersBeingDownloaded
                // true and _filterRules unchanged.
                rules = _filterService.GetFilterSubscriptionRules(FilterId);
            }
            catch (Exception ex)
            {
                Logger.Error("Error while getting filter rules for AdblockerFilterEditor. filterId: {0}. Error: {1}.", FilterId, ex);
                return;
            }

            _filterRules = rules;
            OnPropertyChanged("FilterRules");

            _isFiltersBeingDownloaded = false;

            // The handler is attached on each successful run, so repeated calls attach it again.
            PropertyChanged += IsFilterBeingDownloadedChanged;

            // A successful read that yields no rules counts as an error; the flag is set after
            // FilterRules has already been raised.
            if (rules == null || rules.Count == 0)
                _isError = true;
        }

        /// <summary>
        /// Occurs, when filter is loaded and user can edit it
        /// </summary>
        private void Loaded()
        {
            // _isStateChanged is set right below, so PropertiesChanged is attached only on the
            // first call.
            if (!_isStateChanged)
                PropertyChanged += PropertiesChanged;

            _isStateChanged = true;
            // Null leaves the saved state neither true nor false after loading.
            _isStateSaved = null;

            OnPropertyChanged("ProgressText");
        }

        /// <summary>
        /// Occurs when user wants to export filter
        /// </summary>
        private void ExportUserFilter()
        {
            // Appended when the user types a file name without an extension.
            const string defaultFileExtension = ".txt";

            var saveFileDialog = new SaveFileDialog
            {
                FileName = FiltersService.FilterNameToFileName(_filterSubscription.Name),
                DefaultExt = defaultFileExtension,
                Filter = Resources.ProgressDialogExportFilter
            };

            // Under keyboard navigation, the overload that takes the main window is used;
            // otherwise the dialog opens without an owner.
            var result = !WindowsHelper.IsKeyboardNavigation ? saveFileDialog.ShowDialog() : saveFileDialog.ShowDialog(Application.Current.MainWindow, true);

            // ShowDialog returns a nullable bool; cancelling gives false or null and nothing is
            // exported.
            if (result == true)
            {
                // The progress dialog is created before writing; on success, its SuccessAction
                // closes it.
                _progressDialog = new ProgressDialogViewModel
                {
                    Title = Resources.ProgressDialogExportFilter,
                    CloseCommand = CloseDialogCommand,
                    InvokeButtonText = Resources.ProgressDialogClose,
                    ProgressText = Resources.ProgressDialogExportingFilter,
                    SuccessText = Resources.ProgressDialogFilterExported,
                    SuccessAction = CloseDialogCommand
                };

                try
                {
                    // The editor's current text is exported, not the stored rule list, so unsaved
                    // edits are included.
                    var doc = _textEditorDocument;
                    _filterService.ExportUserFilter(saveFileDialog.FileName, doc.Text);
                }
                catch (Exception ex)
                {
                    // On failure, the progress text is swapped and the success action is removed,
                    // so the dialog no longer closes itself.
                    _progressDialog.ProgressText = Resources.FilterSubscriptionsDownloadingProgressDescription;
                    _progressDialog.SuccessAction = null;
                    
                    Logger.Error("Error while exporting filter. filterId: {0}. Error: {1}", FilterId, StringUtils.FormatException(ex));

                    // While a download is flagged, the close button becomes a repeat button wired
                    // to the export retry command; otherwise only _isError is set.
                    if (_isFiltersDownloading)
                    {
                        _progressDialog.RepeatButtonText = Resources.FilterSubscriptionsDownloadingProgressButton;
                        _progressDialog.CloseCommand = RepeatUserFilterExportCommand;
                    }
                    else
                        _isError = true;
                }
            }
        }

        /// <summary>
        /// Occurs when user wants to import filter
        /// </summary>
        private void ImportUserFilter()
        {
            // Unlike export, this dialog is shown without an owner window.
            var openFileDialog = new OpenFileDialog { Filter = Resources.ProgressDialogImportFilter };
            var result = openFileDialog.ShowDialog();

            if (result == true)
            {
                // SuccessAction is null from the start, so a successful import leaves the dialog
                // open until the user closes it.
                _progressDialog = new ProgressDialogViewModel
                {
                    Title = Resources.ProgressDialogImportFilter,
                    CloseCommand = CloseDialogCommand,
                    InvokeButtonText = Resources.ProgressDialogClose,
                    ProgressText = Resources.ProgressDialogImportingFilter,
                    SuccessText = Resources.ProgressDialogFilterImported,
                    SuccessAction = null
                };

                try
                {
                    // The service reads the file straight into the subscription with this
                    // FilterId; the editor document is not touched here.
                    _filterService.ImportUserFilter(FilterId, openFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    _progressDialog.ProgressText = Resources.FilterSubscriptionsDownloadingProgressDescription;
                    _progressDialog.SuccessAction = null;

                    Logger.Error("Error while importing filter. filterId: {0}. Error: {1}", FilterId, StringUtils.FormatException(ex));

                    // Same retry choice as in export, wired to the import retry command.
                    if (_isFiltersDownloading)
                    {
                        _progressDialog.RepeatButtonText = Resources.FilterSubscriptionsDownloadingProgressButton;
                        _progressDialog.CloseCommand = RepeatUserFilterImportCommand;
                    }
                    else
                        _isError = true;
                }
            }
        }

        #endregion

        #endregion

        #region Constructor

        public AdblockerFilterEditorViewModel()
        {
            _filter = Settings.EditorFilter;
            _textEditorDocument = new TextDocument();

            // The init steps run in this order; each may set the flags checked below, such as
            // _isError, _isFiltersDownloading and _isFilterChanging.
            InitFilters();
            InitFiltersData();
            InitEditorData();
            InitConverter();

            // On error, the download handler and the save prompt are both skipped.
            if (_isError)
                return;
            
            if (_isFiltersDownloading)
                PropertyChanged += IsFilterBeingDownloadedChanged;

            if (_isFilterChanging)
            {
                // Changes are ignored while the prompt is open.
                _invokeRequired = false;
                _ignoreChanges = true;

                // Setting the AvalonEdit undo limit to 0 drops the existing undo history; the
                // limit is put back to 100 afterwards, so earlier edits cannot be undone.
                _textEditorDocument.UndoStack.SizeLimit = 0;

                // Yes runs CloseDialogCommand; No clears _isFilterChanging.
                if (MessageBox.Show(Resources.FilterEditorSaveChangesDialog, Resources.FilterEditorSavingProgressTitle,
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    CloseDialogCommand.Execute();
                else
                    _isFilterChanging = false;

                _textEditorDocument.UndoStack.SizeLimit = 100;
                _ignoreChanges = false;
            }
        }

        #endregion
        
        #region IReloadable realization

        public void Reload()
        {
            // While a download is in progress, a reload is skipped so it cannot overwrite data
            // being fetched.
            if (!_isFiltersBeingDownloaded)
            {
                InitFiltersData();
                InitEditorData();
            }
        }

        #endregion
    }
}
