/*
 * Code-behind for the ad blocker filter editor window, which pairs a grid of installed filters
 * with a grid of their rules and an AvalonEdit text editor. Keyboard, menu and button handlers
 * route copy, cut, paste and delete through shared helpers that cancel open grid edits, change the
 * rules grid's ListCollectionView directly, then commit. Changes to rules go through only when the
 * filter selected in the filters grid is editable. The editor's margins, hidden search panel and
 * syntax highlighting are set up once on Loaded. A disconnect message from the IPC hub closes the
 * window, guarded by a lock shared with OnClosing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;

using Sollenix.Commons.Utils;
using Sollenix.Commons.Windows;
using Sollenix.CustomWindows.ChromeWindow;
using Sollenix.Helpers;
using Sollenix.Ipc.Client;
using Sollenix.Network.Core;
using Sollenix.Properties;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.ViewModel;
using Sollenix.ViewModel.AdblockerFilterEditor;

using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using ICSharpCode.AvalonEdit.Search;

using Logger = Sollenix.Commons.Utils.Logger;

namespace Sollenix.View.AdBlockerFilterEditor
{
    using System.Windows.Data;
    using System.Windows.Threading;

    public partial class AdBlockerFilterEditorView : WindowWithGlow
    {
        #region Fields

        /// <summary>
        /// Guards closeCalled between OnClosing and the disconnect path, so a disconnect that
        /// arrives after the user starts closing does not close the window again or reopen the main
        /// window.
        /// </summary>
        private readonly object clientDisconnectLock = new object();

        /// <summary>
        /// Created in HotKeysSearchInit on Loaded; the search box KeyUp handler assumes that has
        /// already run.
        /// </summary>
        private SearchPanel rulesSearchPanel;

        /// <summary>
        /// Its source is captured from DataContext at load time, so it does not follow a later
        /// DataContext change.
        /// </summary>
        private Binding searchBinding;

        /// <summary>
        /// Subscription token that handles IPC client disconnect
        /// </summary>
        private readonly TinyMessenger.TinyMessageSubscriptionToken clientDisconnectToken;

        /// <summary>
        /// Set under clientDisconnectLock; once true, CloseOnClientDisconnect does nothing.
        /// </summary>
        private bool closeCalled;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates filter editor view
        /// </summary>
        public AdBlockerFilterEditorView()
        {
            this.InitializeComponent();

            // The token is kept so OnClosed can unsubscribe; otherwise the hub would keep calling
            // this closed window.
            this.clientDisconnectToken = ClientServiceLocator.Hub.Subscribe<DisconnectedMessage>(this.ClientMessageHandlerDisconnect);

            WindowsTools.CenterWindow(this);
            // Recomputed on resize and after a drag move, because the window may have moved to
            // another screen.
            this.MaxHeight = ScreenHelper.GetMaximizedScreenHeight(this);
        }

        #endregion

        #region Methods

        #region Protected methods

        protected override void OnClosing(CancelEventArgs e)
        {
            lock (this.clientDisconnectLock)
            {
                this.closeCalled = true;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // The window owns its view model's lifetime: it disposes any ViewModelBase in its
            // DataContext once closed.
            var vmBase = DataContext as ViewModelBase;

            // Dispose view model when window has closed
            if (vmBase != null)
                vmBase.Dispose();

            if (this.clientDisconnectToken != null)
            {
                ClientServiceLocator.Hub.Unsubscribe<DisconnectedMessage>(this.clientDisconnectToken);
                this.clientDisconnectToken.Dispose();
            }

            WindowsTools.SetSystemTimerResolution(156250);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            this.MaxHeight = ScreenHelper.GetMaximizedScreenHeight(this);
        }

        #endregion

        #region Events handlers

        private void Title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                // A double-click on the title toggles between maximized and normal instead of
                // starting a drag.
                this.AdRulesEditor.WindowState = this.AdRulesEditor.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;

                return;
            }

            WpfUtils.DragMoveQuietly(this, e);

            this.MaxHeight = ScreenHelper.GetMaximizedScreenHeight(this);
        }

        private void ClientMessageHandlerDisconnect(DisconnectedMessage message)
        {
            Logger.Info("Client was disconnected from windows service, closing Filtering Editor window.");

            // Close must run on the WPF UI thread, and the hub callback gives no promise about
            // which thread it runs on.
            WpfUtils.RunOnUiThread(this.CloseOnClientDisconnect, false, false);
        }

        private void CloseOnClientDisconnect()
        {
            lock (this.clientDisconnectLock)
            {
                // If the user already began closing, skip both Close and showing the main window.
                if (this.closeCalled)
                    return;

                this.Close();
                App.ShowMainWindow();
            }
        }

        private void DataGridInstalledFilters_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The rules grid's first visual ScrollViewer is scrolled directly; before the grid has
            // a visual tree there is none and nothing happens.
            var scrollViewer = WpfSearchEngineHelper.FindVisualChildrenByType<ScrollViewer>(this.DataGridFilterRules).FirstOrDefault();

            if (scrollViewer == null)
                return;

            var filter = e.AddedItems != null && e.AddedItems.Count == 1 ? e.AddedItems[0] as FilterSubscriptionUI : null;

            // Only when exactly one editable filter with group id 0 becomes selected does the
            // rules list jump to its end, where the new-rule placeholder row is; any other
            // selection shows the top.
            if (filter != null && filter.FilterSubscriptionGroup.GroupId == 0 && filter.IsEditable)
            {
                scrollViewer.ScrollToEnd();

                return;
            }

            scrollViewer.ScrollToTop();
        }

        #region Copy, Paste & Delete rules

        private void DataGridInstalledFilters_KeyDown(object sender, KeyEventArgs e)
        {
            // Enable/disable the selected filters with the spacebar.
            if (e.Key == Key.Space)
            {
                // Only dataGrid.SelectedItem is toggled, so with several rows selected just that
                // one changes.
                RevertFilterState((DataGrid)sender);
                e.Handled = true;
            }
        }

        private void DataGridInstalledFilters_KeyUp(object sender, KeyEventArgs e)
        {
            // Need this so that the spacebar doesn't select/deselect all the rows.
            if (e.Key == Key.Space)
                e.Handled = true;
        }

        private void FilterRuleTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var textBox = sender as TextBox;

            if (textBox == null || textBox.IsReadOnly)
                return;

            // Ctrl+V is taken over so pasted text goes through the single-line conversion command
            // instead of the default multi-line paste.
            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                ConvertMultilineToSingleline.ExecuteCommand(sender);
                e.Handled = true;
            }

            // Enter on an empty rule text box removes the selected rules from the rules grid.
            if (KeyboardHelper.IsEnter(e) && string.IsNullOrEmpty(textBox.Text))
                DeleteFilterRulesFromSelection(this.DataGridFilterRules);
        }

        private void DataGridFilterRules_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var sourceType = e.OriginalSource.GetType();

            // An exact type match means keys typed inside an editing cell's TextBox are left to
            // that TextBox, so its own copy and paste still work.
            if (sourceType != typeof(DataGridCell) && sourceType != typeof(DataGrid))
                return;

            var dataGrid = (DataGrid)sender;

            if (e.Key == Key.C && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                CopyFilterRulesToClipboard(dataGrid);
                e.Handled = true;
            }

            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                PasteFilterRulesFromClipboard(dataGrid);
                e.Handled = true;
            }

            if (e.Key == Key.X && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                CutFilterRulesToClipboard(dataGrid);
                e.Handled = true;
            }

            if (e.Key == Key.Delete)
            {
                DeleteFilterRulesFromSelection(dataGrid);
                e.Handled = true;
            }
        }

        private void DataGridFilterRules_KeyDown(object sender, KeyEventArgs e)
        {
            // Marks Space handled here as well as in KeyUp, so neither phase lets it reach the
            // grid's default handling.
            if (e.Key == Key.Space)
                e.Handled = true;
        }

        private void DataGridFilterRules_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Need this so that the spacebar doesn't select/deselect all the rows.
                e.Handled = true;
            }
        }

        private void FilterRulesSearchBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter steps to the next match in the editor through the hidden search panel.
            if (e.Key == Key.Return)
                this.rulesSearchPanel.FindNext();

            if (e.Key != Key.Escape)
                return;

            // Escape hands focus back to the editor; both calls are made so logical and keyboard
            // focus agree.
            this.FilterRulesEditor.Focus();
            Keyboard.Focus(this.FilterRulesEditor);
        }

        private void FilterRulesEditor_KeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+F moves focus from the editor to the window's own search box, which takes the
            // place of the search panel's hidden UI.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
                return;

            if (e.Key != Key.F)
                return;

            this.FilterRulesSearchBox.Focus();
            Keyboard.Focus(this.FilterRulesSearchBox);
        }

        #region Editing the text box in the datagrid.

        private void DataGridFilterRules_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var vm = this.DataContext as AdblockerFilterEditorViewModel;

            if (vm == null)
                return;

            var tb = e.EditingElement as TextBox;

            // An invalid rule keeps focus in the text box and leaves IsRulesEditing set; only
            // valid text clears the flag.
            if (tb != null && !CoreUtils.IsRuleValid(tb.Text))
            {
                tb.Focus();
                return;
            }

            vm.IsRulesEditing = false;
        }

        private void DataGridFilterRules_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            var vm = this.DataContext as AdblockerFilterEditorViewModel;

            if (vm == null)
                return;

            // Paired with CellEditEnding, which clears this flag once the edited text is a valid
            // rule.
            vm.IsRulesEditing = true;
        }

        #endregion

        #endregion

        #region Menu item handlers

        private void MenuItemCopyRules_Click(object sender, RoutedEventArgs e)
        {
            CopyFilterRulesToClipboard(this.DataGridFilterRules);
        }

        private void MenuItemDeleteRules_Click(object sender, RoutedEventArgs e)
        {
            DeleteFilterRulesFromSelection(this.DataGridFilterRules);
        }

        private void MenuItemCutRules_Click(object sender, RoutedEventArgs e)
        {
            CutFilterRulesToClipboard(this.DataGridFilterRules);
        }

        #endregion

        #region Context menu handlers

        private void ButtonAddRule_Click(object sender, RoutedEventArgs e)
        {
            // Scrolling first brings the placeholder row into view before BeginNewRuleEdit makes
            // it the current cell and starts editing.
            ScrollToNewRulePlaceholder();
            BeginNewRuleEdit();
        }

        private void ButtonDeleteSelectedRules_Click(object sender, RoutedEventArgs e)
        {
            DeleteFilterRulesFromSelection(this.DataGridFilterRules);
        }

        #endregion

        private void AdBlockerFilterEditorView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, because the grids and editor need their visual trees and resources
            // in place.
            this.ScrollToNewRulePlaceholder();

            this.ScrollToSelectedFilter();

            this.LineNumerringInit();

            this.HotKeysSearchInit();

            this.LoadSyntaxHighlighting();
        }

        #endregion

        #region Logic

        private void RevertFilterState(DataGrid dataGrid)
        {
            if (dataGrid.SelectedItems.Count == 0)
            {
                Logger.Verbose("No item Selected, do nothing.");
                return;
            }
            // Assumes the grid's items are FilterSubscriptionUI; this handler is only wired to the
            // installed filters grid.
            var selectedFilter = (FilterSubscriptionUI)dataGrid.SelectedItem;
            selectedFilter.IsEnabled = !selectedFilter.IsEnabled;
        }

        private void PasteFilterRulesFromClipboard(DataGrid dataGrid)
        {
            var clpText = Clipboard.GetText();

            if (string.IsNullOrEmpty(clpText))
            {
                Logger.Verbose("Clipboard buffer is not contains rules.");
                return;
            }

            // Pasted rules take their FilterId from the filter selected in the filters grid, and
            // pasting is refused when that filter is not editable.
            var editedFilter = this.DataGridInstalledFilters.SelectedItem as FilterSubscriptionUI;
            if (editedFilter == null || !editedFilter.IsEditable)
                return;

            var newIndex = editedFilter.FilterId;

            var rules = PrepareRules(clpText, newIndex);

            // Pending add or edit transactions must be closed before AddNewItem;
            // ListCollectionView throws while one is open.
            CancelPendingEdits();

            var lcView1 = GetCollectionViewForEditing(dataGrid);
            // Each AddNewItem commits the previous new item, and CommitCurrentEdit below commits
            // the last one.
            foreach (var rule in rules)
                lcView1.AddNewItem(rule);

            CommitCurrentEdit(this.DataGridFilterRules);
        }

        private void CutFilterRulesToClipboard(DataGrid dataGrid)
        {
            if (dataGrid.SelectedItems.Count == 0)
            {
                Logger.Verbose("Nothing selected, exit.");
                return;
            }

            // Copy runs first; the delete step removes the rules only when the selected filter is
            // editable, so on a read-only filter cut acts like copy.
            CopyFilterRulesToClipboard(dataGrid);
            DeleteFilterRulesFromSelection(dataGrid);
        }

        private void DeleteFilterRulesFromSelection(DataGrid dataGrid)
        {
            var selectedFilter = this.DataGridInstalledFilters.SelectedItem as FilterSubscriptionUI;

            if (selectedFilter == null || !selectedFilter.IsEditable)
                return;

            IList selectedItems = dataGrid.SelectedItems;

            if (selectedItems.Count == 0)
            {
                Logger.Verbose("Selected items is null or empty, return.");
                return;
            }

            if (dataGrid.IsReadOnly)
            {
                Logger.Verbose("This is a read-only grid, don't need remove rules.");
                return;
            }

            CancelPendingEdits();

            // Collects view indexes of the selected rule items; rows of other types, such as the
            // placeholder, are skipped.
            var lcView1 = GetCollectionViewForEditing(dataGrid);

            var indexes = new List<int>();
            foreach (var item in selectedItems)
            {
                if (item is FilterSubscriptionRuleUI)
                    indexes.Add(lcView1.IndexOf(item));
            }

            // Removing from the highest index down keeps the remaining indexes valid: a selection
            // at 2, 5 and 3 is removed as 5, 3, 2.
            indexes = indexes.OrderByDescending(index => index).ToList();

            if (indexes.Count == 0)
            {
                Logger.Verbose("Selected indexes collection is empty, don't need remove rules.");
                return;
            }

            // The current cell moves to the row just above the lowest removed one, or to row 0:
            // with a lowest index of 2 the cursor goes to row 1 in the rule column, before any
            // removal changes the items.
            var lowestIndex = indexes[indexes.Count - 1];
            var nextIndex = lowestIndex > 0 ? lowestIndex - 1 : 0;
            var nextItem = dataGrid.Items[nextIndex];
            dataGrid.CurrentCell = new DataGridCellInfo(nextItem, this.DataGridFilterRules.Columns[1]);

            foreach (var index in indexes)
                lcView1.RemoveAt(index);

            CommitCurrentEdit(dataGrid);

            // Refresh and UpdateLayout rebuild the rows after direct view edits so focus can
            // return to the grid.
            dataGrid.Items.Refresh();
            dataGrid.UpdateLayout();
            dataGrid.Focus();
            Keyboard.Focus(dataGrid);
        }

        private void CopyFilterRulesToClipboard(DataGrid dataGrid)
        {
            var textBuilder = new StringBuilder();

            foreach (var item in dataGrid.SelectedItems)
            {
                var rule = item as FilterSubscriptionRuleUI;
                if (rule == null)
                    continue;

                // AppendLine gives one rule per line; the trailing newline is trimmed below so a
                // single rule copies without a line break.
                textBuilder.AppendLine(rule.RuleText);
            }

            var formattedText = textBuilder.ToString().TrimEnd(new[]
            {
                '\r',
                '\n'
            });

            Clipboard.SetText(formattedText);
        }

        /// <summary>
        /// Prepares the rules by assigning a filter id and formatting into the correct type.
        /// </summary>
        /// <param name="rules">The source text to parse the rules from.</param>
        /// <param name="filterId">The filter id to assign to the rule.</param>
        /// <returns>An IEnumerable collection of rule objects to be added to the list.</returns>
        private IEnumerable<FilterSubscriptionRuleUI> PrepareRules(string rules, int filterId)
        {
            if (string.IsNullOrEmpty(rules))
            {
                // An empty or null string gives an empty list, so the caller adds nothing.
                return new List<FilterSubscriptionRuleUI>();
            }

            // Splitting on both '\r' and '\n' turns "a\r\nb" into "a", "", "b"; the empty piece is
            // dropped, giving two enabled rules.
            return rules
                .Split(new[]
                {
                    '\r',
                    '\n'
                })
                .Where(rule => !string.IsNullOrEmpty(rule))
                .Select(rule => new FilterSubscriptionRuleUI
                {
                    FilterId = filterId,
                    IsEnabled = true,
                    RuleText = rule
                })
                .ToList();
        }

        /// <summary>
        /// Cancels any uncommitted changes in both grids.
        /// </summary>
        private void CancelPendingEdits()
        {
            // The filters grid is cancelled too, so neither grid keeps an open transaction while
            // the rules view changes.
            CancelCurrentEdit(this.DataGridInstalledFilters);
            CancelCurrentEdit(this.DataGridFilterRules);
        }

        /// <summary>
        /// Commits the new item being added and the item being edited.
        /// </summary>
        private void CommitCurrentEdit(DataGrid dataGrid)
        {
            var lcView1 = GetListCollectionView(dataGrid);

            // New-item and edit transactions are checked on their own, since either one may be
            // open without the other.
            if (lcView1.IsAddingNew)
            {
                lcView1.CommitNew();
            }

            if (lcView1.IsEditingItem)
            {
                lcView1.CommitEdit();
            }
        }

        /// <summary>
        /// Cancels the new item being added and the item being edited.
        /// </summary>
        private void CancelCurrentEdit(DataGrid dataGrid)
        {
            var lcView1 = GetListCollectionView(dataGrid);

            if (lcView1.IsAddingNew)
            {
                lcView1.CancelNew();
            }

            // CancelEdit is only called when the view reports it can cancel; without that check
            // ListCollectionView throws.
            if (lcView1.IsEditingItem && lcView1.CanCancelEdit)
            {
                lcView1.CancelEdit();
            }
        }

        private ListCollectionView GetCollectionViewForEditing(DataGrid dataGrid)
        {
            // A null grid is rejected before the view lookup, which would otherwise fail on a null
            // reference.
            if (dataGrid == null)
                throw new ArgumentException("DataGrid cannot be null.", nameof(dataGrid));

            var lcView1 = GetListCollectionView(dataGrid);

            // Leaves this grid's view with no open add or edit so AddNewItem and RemoveAt may be
            // called on it.
            CancelCurrentEdit(dataGrid);

            return lcView1;
        }

        private static ListCollectionView GetListCollectionView(ItemsControl itemsControl)
        {
            // Every editing helper needs ItemsSource to be a ListCollectionView; any other source
            // throws here.
            var lcView1 = itemsControl.ItemsSource as ListCollectionView;

            if (lcView1 == null)
                throw new InvalidOperationException("Can't convert items source to list collection view.");

            return lcView1;
        }

        private void BeginNewRuleEdit()
        {
            this.DataGridFilterRules.Focus();
            Keyboard.Focus(this.DataGridFilterRules);

            // Making the placeholder's rule column the current cell and then calling BeginEdit
            // starts a new rule row in edit mode.
            this.DataGridFilterRules.CurrentCell = new DataGridCellInfo(CollectionView.NewItemPlaceholder, this.DataGridFilterRules.Columns[1]);
            this.DataGridFilterRules.BeginEdit();
        }

        #endregion

        #region Editor initialization

        private void LineNumerringInit()
        {
            // At least two existing margins are required because a spacer is inserted at index 2
            // below.
            if (this.FilterRulesEditor.TextArea.LeftMargins.Count < 2)
            {
                Logger.Warn("Line numbers are not enabled, do nothing.");
                return;
            }

            var syntaxMarginControl = new Border
            {
                Width = 4,
                Background = Brushes.Transparent
            };

            var spaceMarginControl = new Border
            {
                Width = 3,
                Background = Brushes.Transparent
            };

            var endMarginControl = new Border
            {
                Width = 3,
                Background = Brushes.Transparent
            };

            // With existing margins [A, B] the result is [syntax, A, space, B, end]: the 4px strip
            // goes first, the 3px spacer between A and B, the other 3px strip last.
            this.FilterRulesEditor.TextArea.LeftMargins.Insert(0, syntaxMarginControl);
            this.FilterRulesEditor.TextArea.LeftMargins.Insert(2, spaceMarginControl);
            this.FilterRulesEditor.TextArea.LeftMargins.Add(endMarginControl);
        }

        private void HotKeysSearchInit()
        {
            // The panel is installed with a hidden style so matching and marking work while the
            // window's own search box supplies the pattern through the binding.
            this.rulesSearchPanel = SearchPanel.Install(this.FilterRulesEditor.TextArea);
            this.rulesSearchPanel.Style = (Style)this.FindResource("HiddenAvalonEditorSearchPanelStyle");

            this.searchBinding = new Binding
            {
                Path = new PropertyPath("FilterRuleSearchText"),
                Source = this.DataContext,
                NotifyOnSourceUpdated = true
            };

            // Binds the panel's search pattern to the view model's FilterRuleSearchText, so typing
            // in the search box drives matching in the editor.
            BindingOperations.SetBinding(this.rulesSearchPanel, SearchPanel.SearchPatternProperty, this.searchBinding);
            this.rulesSearchPanel.FindNext();

            // Reads the panel's private messageView tooltip by reflection and collapses it if
            // found; a null result is ignored.
            var messageView = ReflectionUtils.GetPrivateField<ToolTip>(this.rulesSearchPanel, "messageView");
            if (messageView != null)
            {
                messageView.Visibility = Visibility.Collapsed;
            }

            var backgroundSearchBrush = (SolidColorBrush)this.FindResource("SearchHighlight");
            var backgroundHighlightBrush = (SolidColorBrush)this.FindResource("HighlightBrush");

            this.rulesSearchPanel.MarkerBrush = backgroundSearchBrush;
            this.FilterRulesEditor.TextArea.SelectionBrush = backgroundHighlightBrush;
            this.FilterRulesEditor.TextArea.SelectionBorder = new Pen(backgroundHighlightBrush, 0);

            this.rulesSearchPanel.Open();
            // Reactivate is queued at Input priority, so it runs after Open has returned and this
            // Loaded pass has finished.
            this.rulesSearchPanel.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(this.rulesSearchPanel.Reactivate));
        }

        private void LoadSyntaxHighlighting()
        {
            // The XSHD definition is held as a string resource; HighlightingManager.Instance
            // resolves any references to other definitions while loading.
            using (var reader = new XmlTextReader(new StringReader(Properties.Resources.AvalonEditSyntaxHighlight)))
            {
                this.FilterRulesEditor.SyntaxHighlighting = HighlightingLoader.Load(reader, HighlightingManager.Instance);
            }
        }

        #endregion

        #endregion
    }
}
