/*
 * The settings page's code-behind filters its setting blocks by the search box text, showing
 * blocks that match and hiding the rest. When nothing matches, a fallback container is shown
 * instead. The filter runs on load, when the search text changes and when the advanced settings
 * list selection changes. Key handling is chained: Enter runs a developer action named by the
 * search text, Ctrl+F focuses the search box, and Esc first moves focus to the back button and
 * then opens the summary view. The constructor subscribes to the list's selection event and
 * Dispose unsubscribes it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Sollenix.Commons;
using Sollenix.Commons.Application;
using Sollenix.Helpers;
using Sollenix.UI.Controls;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.View.Settings
{
    public partial class MainSettingsView : IDisposable
    {
        /// <summary>
        /// Keys are matched against the whole search text with the dictionary's default
        /// case-sensitive comparer. They are only looked up when the enable_dev_windows developer
        /// flag is true.
        /// </summary>
        private readonly Dictionary<string, Action> advancedSettings = new Dictionary<string, Action>
        {
            {"rocket", App.ShowNewEasterEgg},
            {"sunset", App.ShowOldEasterEgg},
            {"experiment", App.ShowDependencies},
            {"dependency", ApplicationUtils.CheckDependencyTreesForViolations}
        };

        public MainSettingsView()
        {
            InitializeComponent();
            // This handler is removed in Dispose, so call Dispose when the view is discarded.
            AdvancesSettingsList.SelectionChanged += OnAdvancedSettingsSelectionChanged;
        }

        public void Dispose()
        {
            AdvancesSettingsList.SelectionChanged -= OnAdvancedSettingsSelectionChanged;
        }

        private void OnAdvancedSettingsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SearchText();
        }

        /// <summary>
        /// Processes keys: Enter, ESC, Ctrl+F.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Developer commands typed into the search box
            if (KeyboardHelper.IsEnter(e) &&
                DeveloperConfigUtils.GetConfigPropertyValue<bool>("enable_dev_windows", false) &&
                !string.IsNullOrEmpty(SearchBox.Text))
            {
                Action advancedSetting;
                // On a match the action runs and the search box is cleared, so the command text
                // does not stay behind as a search filter.
                if (advancedSettings.TryGetValue(SearchBox.Text, out advancedSetting))
                {
                    advancedSetting();
                    SearchBox.Text = string.Empty;
                    return;
                }
            }
            // CtrlF
            if (KeyboardHelper.IsCtrlWithKey(e, Key.F))
            {
                WpfUtils.ShiftFocusToTextBoxAndSelectContent(SearchBox);
                e.Handled = true;
                return;
            }

            // ESC
            if (!KeyboardHelper.IsEsc(e))
            {
                return;
            }
            var focusedButton = (Keyboard.FocusedElement as Button);

            // Esc is handled in two steps. If the search box or any button other than
            // BackHeaderButton has focus, the first Esc only moves focus to BackHeaderButton. A
            // later Esc navigates away.
            if (SearchBox.IsFocused || (focusedButton != null && focusedButton != BackHeaderButton))
            {
                BackHeaderButton.Focus();
                return;
            }

            // No navigation happens while an inner dialog is open.
            if (!App.IsInnerDialogVisible)
            {
                App.ShowSummaryView();
            }
        }

        private void OnSearchBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            SearchText();
        }

        private void SearchText()
        {
            // With no content loaded there are no blocks to search, so the method returns early.
            if (ContentController.Content == null)
            {
                return;
            }
            // Non-empty text pulls focus into the search box, for example after a selection change
            // in the advanced settings list.
            if (!SearchBox.IsFocused && !string.IsNullOrEmpty(SearchBox.Text))
            {
                SearchBox.Focus();
            }
            // The search root is the first visual child of ContentController. Only descendants
            // tagged "SettingBlock" are filtered.
            var blocks = WpfSearchEngineHelper.FindVisualChildrenByTag(VisualTreeHelper.GetChild(ContentController, 0), "SettingBlock");
            SearchText(blocks, SearchBox.Text);
        }

        private void SearchText(IEnumerable<DependencyObject> blocks, string searchText)
        {
            var brush = (SolidColorBrush)FindResource("SearchHighlight");
            var pathFound = false;
            foreach (var block in blocks)
            {
                var headContentFound = WpfSearchEngineHelper.SearchInHeadContent(searchText, brush, block);
                var regularContentFound = WpfSearchEngineHelper.SearchInRegularContent(searchText, brush, block,
                    !headContentFound);
                if (headContentFound || regularContentFound)
                {
                    WpfSearchEngineHelper.ShowControl(block);
                    pathFound = true;
                }
                else
                {
                    WpfSearchEngineHelper.HideControl(block);
                }
            }

            // The fallback container is visible only when no block matched. That includes the case
            // where no blocks were found at all.
            OwlContainer.Visibility = pathFound ? Visibility.Collapsed : Visibility.Visible;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            SearchText();
            SettingsScrollViewer.ScrollToTop();
        }

        private void OnAdvancedSettingsListLoaded(object sender, RoutedEventArgs e)
        {
            // The container is null when the list is empty or its items have not been generated
            // yet.
            var item = AdvancesSettingsList.ItemContainerGenerator.ContainerFromIndex(0) as UIElement;
            if (item == null)
            {
                return;
            }
            item.Focus();
        }

        private void OnMagnifierClick(object sender, RoutedEventArgs e)
        {
            SearchBox.Focus();
        }
    }
}
