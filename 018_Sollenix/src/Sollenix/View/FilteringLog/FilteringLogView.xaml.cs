/*
 * Hosts the filtering log window: it takes its view model from the DataContext when loaded and
 * then follows the record collection to keep the journal grid scrolled to the newest row. Record
 * changes and item-container generation events meet in ScrollToEndIfNeeded, which only scrolls
 * once row containers exist, and the two handlers share state under m_SyncRoot. Row clicks, Space,
 * Esc and selection changes open or close the details panel by rewriting the star widths of
 * MainGrid's columns 0 and 2. Dragging the splitter saves the panel's width fraction so the next
 * open restores it. Closing unsubscribes every handler and disposes the view model, and a
 * disconnect message from the hub closes the window unless it is already closing.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.UI.Helpers;
using SolleNix.Utils.UI.Wpf;
using Sollenix.CustomWindows.ChromeWindow;
using Sollenix.Helpers;
using Sollenix.Ipc.Client;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Controls;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using Sollenix.View.FilteringLog.EventHandlers;
using Sollenix.View.MainWindow;
using Sollenix.ViewModel.FilteringLog;
using TinyMessenger;

namespace Sollenix.View.FilteringLog
{
    /// <summary>
    ///     View class for FilteringLogView window
    /// </summary>
    public partial class FilteringLogView : WindowWithGlow
    {
        #region Private properties

        /// <summary>
        /// Stays null until OnLoaded finds a FilteringLogViewModel in DataContext and returns to
        /// null in OnClosed, so handlers that can run outside that span check it first.
        /// </summary>
        private FilteringLogViewModel FilteringLogViewModel { get; set; }
        private readonly IClientUserPreferencesService m_ClientUserPreferencesService;
        private readonly IClientPageViewTelemetryService m_ClientPageViewTelemetryService;
        private readonly TinyMessageSubscriptionToken m_DisconnectedToken;
        private bool m_Closing;
        /// <summary>
        /// Scale that turns the saved width fraction (0..1) into integer star weights for the
        /// journal and details columns.
        /// </summary>
        private const int FILTERING_LOG_DETAILS_FRACTION_BASE = 1000;
        private readonly IClientUserPreferencesFilteringLogService m_ClientUserPreferencesFilteringLogStateService;
        private readonly TextBoxFocusEventWrapper m_TextTextBoxFocus;

        /// <summary>
        /// Guards m_Closing and the autoscroll state shared by the disconnect callback, the
        /// collection handler and the container-generator handler.
        /// </summary>
        private readonly object m_SyncRoot = new object();
        /// <summary>
        /// Taken only by DataGridFilterRulesScrollChanged, so UpdatePostAppliedRecords calls from
        /// scroll events run one at a time.
        /// </summary>
        private readonly object m_ScrollingRoot = new object();

        /// <summary>
        ///     Stored current last row
        /// </summary>
        private LogRecordUI m_CurrentLastRow;

        /// <summary>
        ///     Current scrollable height
        /// </summary>
        private double m_CurrentScrollableHeight;

        /// <summary>
        ///     Autoscroll-nessesity flag
        /// </summary>
        private bool m_IsWaitForItemContainerGeneratorStatusChanged;

        /// <summary>
        ///     Specifies if the Arrow key is PRESSED
        /// </summary>
        private bool m_IsKeyUpOrDownPressed;

        /// <summary>
        ///     Scroll viewer
        /// </summary>
        private ScrollViewer ScrollViewer { get; set; }

        #endregion

        #region Construction and initialization

        /// <summary>
        ///     Initializes FilteringLogView
        /// </summary>
        public FilteringLogView(IClientUserPreferencesService clientUserPreferencesService, IClientPageViewTelemetryService clientPageViewTelemetryService)
        {
            m_ClientUserPreferencesService = clientUserPreferencesService;
            m_ClientPageViewTelemetryService = clientPageViewTelemetryService;
            // Resolved from the container, not injected, unlike the two services above.
            m_ClientUserPreferencesFilteringLogStateService = ClientServiceLocator.IoC.Resolve<IClientUserPreferencesFilteringLogService>();

            InitializeComponent();

            // The token is kept so OnClosed can unsubscribe from the hub and dispose it.
            m_DisconnectedToken = ClientServiceLocator.Hub.Subscribe<DisconnectedMessage>(OnClientDisconnected);
            SolleNix.Utils.Windows.WindowsTools.CenterWindow(this);

            // Recomputed on every size change as well, so the window never grows taller than the
            // maximized screen height.
            MaxHeight = ScreenHelper.GetMaximizedScreenHeight(this);
            m_ClientUserPreferencesService.OnThemeChanged += OnThemeChanged;

            //Initialize text box wrapper
            m_TextTextBoxFocus = new TextBoxFocusEventWrapper(SearchTextBox);
        }

        #endregion

        #region Windows events

        /// <summary>
        /// Logs the page view even when DataContext is not a FilteringLogViewModel, but it wires
        /// the autoscroll handlers only when it is.
        /// </summary>
        private void FilteringLogView_OnLoaded(object sender, RoutedEventArgs e)
        {
            m_ClientPageViewTelemetryService.SendTelemetryPageViewEvent("Filtering Log", string.Empty);
            var vm = DataContext as FilteringLogViewModel;
            if (vm == null)
                return;

            FilteringLogViewModel = vm;
            // The DataGrid's internal ScrollViewer is found in the visual tree, so it exists only
            // once the template is applied; it stays null if none is found, and the scroll methods
            // then skip their work.
            ScrollViewer = FilteringJournal.FindVisualChildrenByType<ScrollViewer>().FirstOrDefault();
            m_CurrentScrollableHeight = 0;
            ((ObservableCollection<LogRecordUI>)vm.Records).CollectionChanged += Records_CollectionChanged;
            // The cast above assumes Records is an ObservableCollection; any other type throws
            // here.
            FilteringJournal.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
        }

        /// <summary>
        /// Mirrors OnLoaded: the handlers are detached before the view model is disposed, so no
        /// late collection event reaches a disposed model.
        /// </summary>
        private void FilteringLogView_OnClosed(object sender, EventArgs eventArgs)
        {
            if (FilteringLogViewModel != null)
            {
                ((ObservableCollection<LogRecordUI>)FilteringLogViewModel.Records).CollectionChanged -= Records_CollectionChanged;
                FilteringJournal.ItemContainerGenerator.StatusChanged -= ItemContainerGenerator_StatusChanged;
                m_ClientUserPreferencesService.OnThemeChanged -= OnThemeChanged;

                FilteringLogViewModel.Dispose();
                FilteringLogViewModel = null;
                ScrollViewer = null;
                DataContext = null;
            }

            // The hub subscription is made in the constructor, so it is released even when the
            // view model was never set.
            if (m_DisconnectedToken != null)
            {
                ClientServiceLocator.Hub.Unsubscribe<DisconnectedMessage>(m_DisconnectedToken);
                m_DisconnectedToken.Dispose();
            }
            SolleNix.Utils.Windows.WindowsTools.SetSystemTimerResolution(156250);
        }

        /// <summary>
        /// Hub messages can arrive off the UI thread, so Close and the main window restore are
        /// marshalled to it.
        /// </summary>
        private void OnClientDisconnected(DisconnectedMessage message)
        {
            Logger.Info("Filter service was disconnected. The update may be running now. Closing window.");
            WpfUtils.RunOnUiThread(() =>
            {
                // If OnClosing has already set m_Closing, calling Close again and restoring the
                // main window is skipped.
                lock (m_SyncRoot)
                {
                    //if it is already closing, we don't need to do anything
                    if (m_Closing)
                        return;

                    Close();
                    App.RestoreMainWindow();
                }

            }, false);
        }

        /// <summary>
        /// A double click toggles maximize, and a single click drags only in the Normal state.
        /// </summary>
        private void HeaderBorder_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2) MaximizeRestoreWindowCommand.ExecuteCommand(this);
            //Unavailable to drag-n-drop maximized window
            else if (WindowState == WindowState.Normal)
                WpfUtils.DragMoveQuietly(this, e);
        }

        private void HeaderBorder_OnMouseMove(object sender, MouseEventArgs e)
        {
            WindowUtils.DragMaximizedWindow(e.LeftButton, this);
        }

        /// <summary>
        /// Only raises the flag under the lock shared with OnClientDisconnected.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            lock (m_SyncRoot)
            {
                m_Closing = true;
            }
        }

        #endregion

        #region UI events

        /// <summary>
        /// Acts only when the click lands on the cells presenter of the row that is already
        /// selected while the panel is open, so a second click on the open row closes it.
        /// </summary>
        private void RowCloseClick(object sender, MouseButtonEventArgs e)
        {
            var row = (DataGridRow)sender;
            if (!(e.Source is DataGridCellsPresenter)) return;
            var item = row.Item as LogRecordUI;
            if (item == null) return;
            if (FilteringLogViewModel.SelectedRecord != item) return;
            if (!FilteringLogViewModel.IsDetailsPanelVisible) return;

            LogDetailsClose();
        }

        /// <summary>
        /// Opens the panel for the clicked row, and does nothing if that row is already shown.
        /// </summary>
        private void RowOpenClick(object sender, MouseButtonEventArgs e)
        {
            var row = (DataGridRow)sender;
            if (!(e.Source is DataGridCellsPresenter)) return;
            var item = row.Item as LogRecordUI;
            if (item == null) return;
            if (FilteringLogViewModel.SelectedRecord == item
                && FilteringLogViewModel.IsDetailsPanelVisible) return;

            FilteringLogViewModel.SelectedRecord = item;
            LogDetailsOpen();
        }

        /// <summary>
        /// Space toggles the panel: it closes it if open, or opens it for this row. Up and Down
        /// only raise a flag that FilteringJournal_OnSelectionChanged reads.
        /// </summary>
        private void RowPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (KeyboardHelper.IsSpace(e))
            {
                if (FilteringLogViewModel.IsDetailsPanelVisible) LogDetailsClose(); else
                {
                    if (!(e.Source is DataGridCellsPresenter)) return;
                    var row = (DataGridRow)sender;
                    FilteringLogViewModel.SelectedRecord = (LogRecordUI)row.Item;
                    LogDetailsOpen();
                }
            }
            else if (KeyboardHelper.IsDownArrow(e) || KeyboardHelper.IsUpArrow(e))
                m_IsKeyUpOrDownPressed = true;
        }

        /// <summary>
        /// Any key release clears the flag, so it stays true only while an arrow key is held.
        /// </summary>
        private void RowPreviewKeyUp(object sender, KeyEventArgs e)
        {
            m_IsKeyUpOrDownPressed = false;
        }

        /// <summary>
        /// Keeps only the first cell of each copied row, so a copy yields one column.
        /// </summary>
        private void DataGrid_OnCopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            var content = e.ClipboardRowContent[0];
            e.ClipboardRowContent.Clear();
            e.ClipboardRowContent.Add(content);
        }

        private void FilteringLogView_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            MaxHeight = ScreenHelper.GetMaximizedScreenHeight(this);
        }

        /// <summary>
        /// Finishes a scroll that Records_CollectionChanged deferred because row containers did not
        /// exist yet.
        /// </summary>
        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            lock (m_SyncRoot)
            {
                if (!m_IsWaitForItemContainerGeneratorStatusChanged
                    || FilteringJournal.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated) return;

                ScrollToEndIfNeeded();
            }
        }

        /// <summary>
        ///     Do something when collection of log records is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Records_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An empty collection, for example after a clear, leaves the autoscroll state
            // untouched.
            var lastItem = FilteringLogViewModel.Records.LastOrDefault();
            if (lastItem == null) return;

            lock (m_SyncRoot)
            {
                // During an import the last row is not recorded, so ScrollToEndIfNeeded takes the
                // import branch and scrolls to FirstImportedRecord instead of the end.
                if (!FilteringLogViewModel.IsImporting)
                    m_CurrentLastRow = lastItem;

                if (FilteringJournal.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    ScrollToEndIfNeeded();
                    return;
                }

                // Containers are still being generated, so ItemContainerGenerator_StatusChanged
                // performs the scroll when it reports ContainersGenerated.
                m_IsWaitForItemContainerGeneratorStatusChanged = true;
            }
        }

        /// <summary>
        ///     Scrolls data grid to bottom in appice moment.
        /// </summary>
        private void ScrollToEndIfNeeded()
        {
            // Clearing the flag first makes sure a later generator event does not scroll a second
            // time for the same change.
            m_IsWaitForItemContainerGeneratorStatusChanged = false;
            if (m_CurrentLastRow == null || ScrollViewer == null)
            {
                // With nothing to scroll, the import flag is still reset so later changes take the
                // normal path.
                if (FilteringLogViewModel.IsImporting)
                    FilteringLogViewModel.IsImporting = false;

                return;
            }

            // The layout is refreshed first so ScrollableHeight and VerticalOffset include the
            // rows just added.
            ScrollViewer.UpdateLayout();

            if (FilteringLogViewModel.IsImporting)
            {
                ScrollViewer.UpdateLayout();
                // After an import the view jumps to the first imported record, and the new
                // ScrollableHeight becomes the baseline for later checks.
                var lastItem = FilteringLogViewModel.FirstImportedRecord;
                if (lastItem != null)
                    FilteringJournal.ScrollIntoView(lastItem);

                m_CurrentScrollableHeight = ScrollViewer.ScrollableHeight;
                FilteringLogViewModel.IsImporting = false;
                return;
            }

            // Autoscroll happens only if the details panel is closed, the stored row is still in
            // the grid, and the user was at the old bottom. For example, a previous scrollable
            // height of 50 with 200 items gives a threshold of 49, so an offset of 49 or more
            // scrolls to the end, while 30 leaves the view where it is.
            if (!FilteringLogViewModel.IsDetailsPanelVisible
                && FilteringJournal.Items.IndexOf(m_CurrentLastRow) != -1
                && ScrollViewer.VerticalOffset >= Math.Min(m_CurrentScrollableHeight, FilteringJournal.Items.Count) - 1)
            {
                ScrollViewer.ScrollToEnd();
                // The row is cleared only after a scroll, so an unscrolled last row is kept for
                // the next call.
                m_CurrentLastRow = null;
            }
            // This height is recorded on every pass and is the bottom mark for the next
            // comparison.
            m_CurrentScrollableHeight = ScrollViewer.ScrollableHeight;
        }

        /// <summary>
        ///     Closes LogDetailsPanel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonLogDetailsClose_OnClick(object sender, RoutedEventArgs e)
        {
            LogDetailsClose();
        }

        private void FilteringLogView_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            //Ctrl + F
            m_TextTextBoxFocus.OnPreviewKeyDown(sender, e);

            //Esc
            if (KeyboardHelper.IsEsc(e))
            {
                LogDetailsClose();
            }
        }

        private void FilteringJournal_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (FilteringJournal.Items.Count == 0)
            {
                LogDetailsClose();
                return;
            }
            if (e.AddedItems == null || e.AddedItems.Count == 0)
            {
                return;
            }
            var logItem = e.AddedItems[0] as LogRecordUI;
            
            if (logItem == null)
            {
                return;
            }

            if (logItem == FilteringLogViewModel.SelectedRecord) return;

            if (!m_IsKeyUpOrDownPressed)
            {
                LogDetailsClose();
                return;
            }
            //For selecting item via mouse event
            FilteringLogViewModel.SelectedRecord = logItem;
        }

        /// <summary>
        /// After a binding update, the view scrolls to the selected record if there is one and to
        /// the end otherwise, then stores the new scrollable height for the autoscroll check.
        /// </summary>
        private void FilteringJournal_OnTargetUpdated(object sender, DataTransferEventArgs e)
        {
            if (ScrollViewer == null)
                return;

            if (FilteringLogViewModel == null || FilteringLogViewModel.SelectedRecord == null)
            {
                ScrollViewer.ScrollToEnd();
            }
            else
            {
                FilteringJournal.ScrollIntoView(FilteringLogViewModel.SelectedRecord);
            }
            ScrollViewer.UpdateLayout();
            m_CurrentScrollableHeight = ScrollViewer.ScrollableHeight;
        }

        #endregion

        #region Public and private methods

        /// <summary>
        ///     Closes LogDetailsPanel
        /// </summary>
        private void LogDetailsClose()
        {
            // Returns early when no view model is set or the panel is already closed, so Esc and
            // selection handlers can call it freely.
            if (FilteringLogViewModel == null || !FilteringLogViewModel.IsDetailsPanelVisible) return;
            FilteringLogViewModel.IsDetailsPanelVisible = false;

            // Gives the journal all the star width and lets the details column shrink to its
            // content with no minimum.
            MainGrid.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
            MainGrid.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Auto);
            MainGrid.ColumnDefinitions[2].MinWidth = 0;
            // Clearing the grid selection triggers FilteringJournal_OnSelectionChanged, which
            // finds no added items and returns.
            FilteringJournal.SelectedItem = null;
            FilteringLogViewModel.SelectedRecord = null;
        }

        /// <summary>
        ///     Opens LogDetailsPanel
        /// </summary>
        private void LogDetailsOpen()
        {
            // A stored fraction outside 0..1 is reset to 0.5 before use.
            if (m_ClientUserPreferencesFilteringLogStateService.FilteringLogDetailsWidthFraction < 0 ||
                m_ClientUserPreferencesFilteringLogStateService.FilteringLogDetailsWidthFraction > 1)
            {
                m_ClientUserPreferencesFilteringLogStateService.FilteringLogDetailsWidthFraction = 0.5;
                Logger.Verbose("Novakovich BUG #3515: Had to correct the width of the details panel");
            }

            //Fraction - is a ratio of the desired width to 
            //the whole width before the window will be opened
            var fractionInt = (int)Math.Ceiling(m_ClientUserPreferencesFilteringLogStateService.FilteringLogDetailsWidthFraction * FILTERING_LOG_DETAILS_FRACTION_BASE);

            // Ceiling makes the split whole on the 1000 base: a fraction of 0.3 gives 300, so the
            // journal gets 700* and the details 300*; 0.2504 gives 251 and 749*.
            MainGrid.ColumnDefinitions[0].Width = new GridLength(FILTERING_LOG_DETAILS_FRACTION_BASE - fractionInt,
                    GridUnitType.Star);
            MainGrid.ColumnDefinitions[2].Width = new GridLength(fractionInt, GridUnitType.Star);
            // The details column keeps at least 350 pixels whatever the stored fraction.
            MainGrid.ColumnDefinitions[2].MinWidth = 350;
            FilteringLogViewModel.IsDetailsPanelVisible = true;
        }

        /// <summary>
        /// Stores the details share of both widths: 300 details and 700 journal give 0.3, which
        /// LogDetailsOpen turns back into 300* and 700*.
        /// </summary>
        private void GridSplitter_OnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            var width = FilteringLogDetails.ActualWidth;
            var height = FilteringJournal.ActualWidth;
            var fraction = width / (width + height);

            m_ClientUserPreferencesFilteringLogStateService.FilteringLogDetailsWidthFraction = fraction;
        }

        /// <summary>
        ///     Callback method, fires in user clicks on button with tune image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TuneSettings_OnClick(object sender, RoutedEventArgs e)
        {
            // The button toggles its own context menu, and a button without one is ignored.
            var btn = sender as FrameworkElement;
            if (btn?.ContextMenu != null)
                btn.ContextMenu.IsOpen = !btn.ContextMenu.IsOpen;
        }

        /// <summary>
        ///     Callback method that fires when the tune popup window is open
        /// </summary>
        /// <param name="sender">ContextMenu</param>
        /// <param name="e"></param>
        private void TuneSettingsContextMenuOpened(object sender, RoutedEventArgs e)
        {
            // The menu gets the window's DataContext on first open only if it has none of its own.
            var v = sender as ContextMenu;
            if (v != null && v.DataContext == null)
                v.DataContext = DataContext;
        }

        /// <summary>
        ///     Focuses on search text box when clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchMagnifierButton_OnClick(object sender, RoutedEventArgs e)
        {
            SearchTextBox.Focus();
        }

        /// <summary>
        /// Handles a click inside the tune menu by toggling the first CheckBox or RadioButton found
        /// under the clicked element and marks the event handled in both cases.
        /// </summary>
        private void TuneSettings_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!(e.Source is ContextMenu)) return;
            var dependencyObject = (DependencyObject)e.OriginalSource;
            var checkBox = dependencyObject
                .FindVisualChildrenByType<CheckBox>()
                .FirstOrDefault();
            if (checkBox != null)
            {
                checkBox.IsChecked = !checkBox.IsChecked;
                e.Handled = true;
                return;
            }

            var radioButton = dependencyObject
                .FindVisualChildrenByType<RadioButton>()
                .FirstOrDefault();
            if (radioButton != null)
            {
                radioButton.IsChecked = !radioButton.IsChecked;
            }

            // Marked handled even when no toggle was found.
            e.Handled = true;
        }

        /// <summary>
        /// Each scroll of the grid asks the view model to update its post-applied records.
        /// </summary>
        private void DataGridFilterRulesScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            lock (m_ScrollingRoot)
            {
                if (FilteringLogViewModel == null)
                {
                    return;
                }
                FilteringLogViewModel.UpdatePostAppliedRecords();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Reapplies the default style of the tune menu after a theme change.
        /// </summary>
        private void OnThemeChanged(object sender, EventArgs e)
        {
            if (TuneContextMenu == null)
                return;

            TuneContextMenu.UpdateDefaultStyle();
        }

        #endregion
    }
}
