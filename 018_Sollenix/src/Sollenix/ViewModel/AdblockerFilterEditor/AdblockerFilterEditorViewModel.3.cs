/*
 * Implements the filter editor's popup commands and the handlers behind them: turning the selected
 * filter subscription on or off, narrowing the subscription and rule lists through search text,
 * toggling or enabling groups of rules, removing a subscription, and exporting, importing,
 * downloading or saving filter data. Each command property creates its DelegateCommand on first
 * read and keeps it in a field, so later reads return the same instance. The rule toggles read the
 * list stored by SetFilterRules, so that method must run first or they return without doing
 * anything. Longer operations are wrapped in a ProgressDialogViewModel, and its success action
 * decides what happens once the work finishes.
 */
namespace Sollenix.ViewModel.AdblockerFilterEditor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using Microsoft.Win32;

    using Sollenix.UI.Command;
    using Sollenix.UI.Model;
    using Sollenix.UI.Properties;
    using Sollenix.UI.Service;
    using Sollenix.ViewModel.Dialogs;

    /// <summary>
    /// The AdblockerFilterEditorViewModel class.
    /// </summary>
    public partial class AdblockerFilterEditorViewModel : ViewModelBase, IReloadable
    {
        #region Properties

        /// <summary>
        /// Gets the command that shows the filter rules editor.
        /// </summary>
        public ICommand FilterRulesEditorShowCommand
        {
            get
            {
                // Created once and cached in filterRulesShowCommand; the command parameter is
                // passed on to OnRulesEditorLoaded.
                return this.filterRulesShowCommand
                    ?? (this.filterRulesShowCommand = new DelegateCommand<object>(this.OnRulesEditorLoaded));
            }
        }

        /// <summary>
        /// Gets the command for the cancel button of the filter editing popup.
        /// </summary>
        public ICommand FilterRulesEditorCancelCommand
            => this.PUT9VRa07C
               ?? (this.PUT9VRa07C = new DelegateCommand(this.ConfirmDiscardChanges));

        /// <summary>
        /// Gets the command for the save button of the filter editing popup.
        /// </summary>
        public ICommand FilterRulesEditorSaveCommand
            => this.copyRuleCommand
               ?? (this.copyRuleCommand = new DelegateCommand(this.SaveFilterRules));

        #endregion

        #region Methods

        /// <summary>
        /// Stores the selected filter subscription rules.
        /// </summary>
        /// <param name="selectedRules">The selected rules.</param>
        private void SetFilterRules(object selectedRules)
        {
            // The cast throws InvalidCastException for a non-null argument that is not an IList; a
            // null argument is stored as null, which makes the rule toggle methods return early.
            this.ruleSource = (IList)selectedRules;
        }

        /// <summary>
        /// Enables the selected filter and saves its state.
        /// </summary>
        private void SaveFilterState()
        {
            // Only editedFilter is checked here, but the change is applied to SelectedFilter, so
            // with no edited filter nothing is enabled or saved.
            if (this.editedFilter == null)
            {
                return;
            }

            // The flag is set before the service call so the service receives the subscription
            // already marked enabled.
            this.SelectedFilter.IsEnabled = true;
            this.filterSubscriptionService.UpdateFilterSubscriptionState(this.SelectedFilter);
        }

        /// <summary>
        /// Disables the selected filter and updates its state.
        /// </summary>
        private void DiscardFilterChanges()
        {
            if (this.editedFilter == null)
            {
                return;
            }

            // Same guard and order as SaveFilterState, with the update sent through the
            // InvokeSubscriptionStateUpdate helper.
            this.SelectedFilter.IsEnabled = false;
            InvokeSubscriptionStateUpdate(this.filterSubscriptionService, this.SelectedFilter);
        }

        /// <summary>
        /// Shows enabled filters.
        /// </summary>
        private void ShowEnabledFilters()
        {
            // Assigning replaces any earlier search text, so a status query and a text query never
            // combine.
            this.FilterSubscriptionSearchText = "status:enabled";
        }

        /// <summary>
        /// Shows disabled filters.
        /// </summary>
        private void ShowDisabledFilters()
        {
            this.FilterSubscriptionSearchText = "status:disabled";
        }

        private void ClearFilterSearch()
        {
            // Clears whatever status or text query the methods above set.
            this.FilterSubscriptionSearchText = string.Empty;
        }

        /// <summary>
        /// Handles exporting filter to the text file.
        /// </summary>
        private void ExportFilterRules()
        {
            try
            {
                // The export object receives its file path only after the save dialog is
                // confirmed; on cancel it is dropped and no progress dialog appears.
                var export = new UserFilterExport();
                export.Owner = this;

                var saveFileD = new SaveFileDialog();
                saveFileD.FileName = "sollenix_user_filter.txt";
                saveFileD.DefaultExt = ".txt";
                saveFileD.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";

                // ShowDialog returns bool?, so comparing with true treats both false and null as a
                // cancel.
                var result = saveFileD.ShowDialog();

                if (result == true)
                {
                    export.FilePath = saveFileD.FileName;

                    // The progress dialog runs export.ExportFilter as its work; every text and the
                    // success action are set before the dialog is assigned to
                    // InnerDialogViewModel.
                    var exportFilterDialog = new ProgressDialogViewModel(export.ExportFilter, null, null, 630, 435);

                    SetProgressDialogTitle(exportFilterDialog, GetExportFilterProgressText());
                    exportFilterDialog.InvokeButtonText = GetProgressCloseText();
                    exportFilterDialog.ProgressText = GetExportingFilterText();
                    exportFilterDialog.SuccessText = GetFilterExportedText();
                    // On success the export dialog is cleared through ClearInnerDialog, while
                    // import uses ResetInnerDialog.
                    exportFilterDialog.SuccessAction = this.ClearInnerDialog;

                    this.InnerDialogViewModel = exportFilterDialog;
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while building or showing the dialogs is logged and not
                // rethrown, so the command does not throw.
                LogError("Cannot export filter rules: {0}", new object[] { FormatExceptionText(ex) });
            }
        }

        /// <summary>
        /// Handles importing filter rules from the file.
        /// </summary>
        private void ImportFilterRules()
        {
            try
            {
                var import = new UserFilterImport();
                import.Owner = this;

                var dlg = new OpenFileDialog();
                dlg.DefaultExt = ".txt";
                dlg.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";

                // Same flow as export, but with an open dialog; no default file name is set.
                var result = dlg.ShowDialog();

                if (result == true)
                {
                    import.FilePath = dlg.FileName;

                    var importFilterDialog = new ProgressDialogViewModel(import.ImportFilter, null, null, 630, 435);

                    SetProgressDialogTitle(importFilterDialog, GetImportFilterText());
                    importFilterDialog.InvokeButtonText = GetProgressCloseText();
                    importFilterDialog.ProgressText = GetImportingFilterText();
                    importFilterDialog.SuccessText = GetFilterImportedText();
                    importFilterDialog.SuccessAction = this.ResetInnerDialog;

                    this.InnerDialogViewModel = importFilterDialog;
                }
            }
            catch (Exception ex)
            {
                // As in export, failures are only logged.
                LogError("Error on import filter rules: {0}", new object[] { FormatExceptionText(ex) });
            }
        }

        /// <summary>
        /// Disables the selected rules if the first of them is enabled, enables them otherwise.
        /// </summary>
        private void UpdateRuleSelection()
        {
            if (this.ruleSource == null)
            {
                return;
            }

            // Each selected item is mapped to its rule form, items without a rule type are
            // skipped, and the first remaining rule's enabled flag decides the action;
            // FirstOrDefault yields false when no rule is left. Example: a selection ordered
            // [enabled, disabled] disables both, while [disabled, enabled] enables both.
            var isFirstRuleEnabled = this.ruleSource.Cast<object>()
                .Select(AdvancedSettingLookup.Instance.AsRuleUi)
                .Where(AdvancedSettingLookup.Instance.HasRuleType)
                .Select(AdvancedSettingLookup.Instance.IsRuleEnabled)
                .FirstOrDefault();

            // CopyRulesFromSource disables and SyncRuleList enables, so the whole selection is set
            // to the opposite of the first rule's state.
            if (isFirstRuleEnabled)
            {
                this.CopyRulesFromSource();
            }
            else
            {
                this.SyncRuleList();
            }
        }

        /// <summary>
        /// Disables the selected filter subscription rules.
        /// </summary>
        private void CopyRulesFromSource()
        {
            if (this.ruleSource == null)
            {
                return;
            }

            // OfType drops items that are not FilterSubscriptionRuleUI, including nulls, so only
            // rule objects reach DisableRules.
            var ruleUIs = this.ruleSource.OfType<FilterSubscriptionRuleUI>().ToList();

            this.DisableRules(ruleUIs);
        }

        /// <summary>
        /// Enables the selected filter subscription rules.
        /// </summary>
        private void SyncRuleList()
        {
            if (this.ruleSource == null)
            {
                return;
            }

            // Same filtering as CopyRulesFromSource, written with as and a null check; the result
            // is passed to EnableRules.
            var ruleUIs = this.ruleSource.Cast<object>().Select(x => x as FilterSubscriptionRuleUI).Where(x => x != null).ToList();

            this.EnableRules(ruleUIs);
        }

        /// <summary>
        /// Enables all rules of the selected filter.
        /// </summary>
        private void FilterRulesBySearch()
        {
            // Only rules for which IsRuleInSelectedFilter holds are enabled; the list is built
            // completely before EnableRules runs.
            var rules = this.AdFilterRulesSourceCollection.Where(this.IsRuleInSelectedFilter).ToList();

            this.EnableRules(rules);
        }

        private void ShowDisabledRules()
        {
            // Sets the rule list's search text, as the status methods above do for subscriptions.
            this.FilterRuleSearchText = "status:disabled";
        }

        /// <summary>
        /// Removes the selected filter after the user confirms it.
        /// </summary>
        private void RemoveSelectedFilter()
        {
            // A selected FilterId of 0 stops removal before any lookup or prompt.
            if (this.SelectedFilter.FilterId == 0)
            {
                return;
            }

            // The cast requires that Filters wraps a List<FilterSubscriptionUI>; any other source
            // type throws InvalidCastException here. The entry matched by IsSameAsSelectedFilter
            // is the one later removed from Filters.
            var filter = ((List<FilterSubscriptionUI>)this.Filters.SourceCollection).FirstOrDefault(this.IsSameAsSelectedFilter);

            if (filter == null)
            {
                return;
            }

            // The matched entry's own id is checked too, so an entry with id 0 is also left alone.
            if (filter.FilterId == 0)
            {
                return;
            }

            // The prompt is owned by the editor window, and only an OK answer lets removal
            // continue.
            var result = MessageBox.Show(
                (Window)App.AdBlockerFilterEditorView,
                GetRemoveFilterDescription(),
                GetRemoveFilterTitle(),
                MessageBoxButton.OKCancel,
                MessageBoxImage.Exclamation);

            if (result != MessageBoxResult.OK)
            {
                return;
            }

            // The service removal runs first and is given SelectedFilter; only then is the matched
            // entry removed from the view.
            InvokeRemoveSubscription(this.filterSubscriptionService, this.SelectedFilter);
            this.Filters.Remove(filter);
        }

        /// <summary>
        /// Downloads the filter subscriptions and shows them afterwards.
        /// </summary>
        private void DownloadFilterSubscriptions()
        {
            // The state object carries the owner and an empty subscriptions view; its
            // ReloadSubscriptions is the dialog's work and its ShowSubscriptionsDialog runs on
            // success.
            var state = new SubscriptionDialogState();
            state.Owner = this;
            state.SubscriptionsView = null;

            var progressDialogViewModel = new ProgressDialogViewModel(state.ReloadSubscriptions, this, null, 630, 435);

            SetProgressDialogTitle(progressDialogViewModel, Resources.FilterSubscriptionsDownloadingProgressHeader);
            progressDialogViewModel.ProgressText = GetDownloadingProgressDescription();
            SetRepeatButtonText(progressDialogViewModel, Resources.ProgressDialogRetry);
            progressDialogViewModel.InvokeButtonText = GetDownloadingProgressButtonText();
            // Success auto-invoke is turned on, and closing the dialog runs state.ClearInnerDialog
            // instead of a method of this class.
            SetAutoInvokeSuccess(progressDialogViewModel, true);
            SetCloseCommand(progressDialogViewModel, new DelegateCommand(state.ClearInnerDialog));
            progressDialogViewModel.SuccessAction = state.ShowSubscriptionsDialog;

            this.ShowDialog(progressDialogViewModel);
        }

        /// <summary>
        /// Saves the rules of the filter rules editor.
        /// </summary>
        private void SaveFilterRules()
        {
            var context = new ExportFilterContext();
            context.Owner = this;
            // The editor's whole text is stored in FilePath, and FilterId ties the save to the
            // selected filter.
            context.FilePath = this.RulesEditorDocument.Text;
            context.FilterId = this.SelectedFilter.FilterId;

            // When the editor text equals filterRuleSearchText, the rules view is only refreshed
            // and no save or progress dialog runs.
            if (this.filterRuleSearchText == context.FilePath)
            {
                this.RefreshRulesView();
                return;
            }

            // Unlike export and import, this dialog receives this view model and ShowDialog as
            // extra arguments, and on success it runs context.ShowEmptyDialog.
            var progressDialogViewModel = new ProgressDialogViewModel(context.ExportFilter, this, this.ShowDialog, 630, 435);

            SetProgressDialogTitle(progressDialogViewModel, Resources.FilterEditorSavingProgressTitle);
            progressDialogViewModel.InvokeButtonText = GetSavingProgressButtonText();
            progressDialogViewModel.ProgressText = Resources.FilterEditorSavingProgressText;
            progressDialogViewModel.SuccessText = GetSavingProgressSuccessText();
            SetAutoInvokeSuccess(progressDialogViewModel, true);
            progressDialogViewModel.SuccessAction = context.ShowEmptyDialog;

            this.ShowDialog(progressDialogViewModel);
        }

        #endregion
    }
}
