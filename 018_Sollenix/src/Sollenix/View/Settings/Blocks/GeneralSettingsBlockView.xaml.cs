using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SolleNix.Utils.UI.Wpf;
using Sollenix.ViewModel.Settings;
using Sollenix.UI.Controls;

namespace Sollenix.View.Settings.Blocks
{
    /// <summary>
    /// using 'Blocks' instead of 'Controls' because of ambiguous references
    /// </summary>
    public partial class GeneralSettingsBlockView : ComboBoxScrollUserControl
    {
        public GeneralSettingsBlockView()
        {
            this.InitializeComponent();
        }

        private void LanguageComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var viewModel = this.DataContext as GeneralSettingsViewModel;

            // Without a GeneralSettingsViewModel or a chosen language there is nothing to restore.
            if (viewModel?.SelectedLanguage == null)
                return;

            if (e.AddedItems.Count != 0)
            {
                // HACK!!! dirty hack, but it'll do for now...without this workaround, ComboBox will display
                // the editable part of it's structure, which we don't need
                WpfUtils.RunOnUiThread(() =>
                                       {
                                           // Re-read the view model's language when the queued
                                           // call runs; IndexOf gives -1 if it is absent from
                                           // Items, which clears the selection.
                                           var index = this.LanguageComboBox.Items.IndexOf(viewModel.SelectedLanguage);

                                           // Assigning SelectedIndex raises SelectionChanged and
                                           // re-enters this handler; this check stops that once
                                           // the index already matches.
                                           if (this.LanguageComboBox.SelectedIndex != index)
                                           {
                                               this.LanguageComboBox.SelectedIndex = index;
                                           }
                                       }, true, true, DispatcherPriority.Normal);
            }
        }

        private void UIElement_OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // stop the bring into view for ListBox and ComboBox, we only need it for ComboBoxScrollViewer to fix the comboboxes scroll issue
            e.Handled = true;
        }
    }
}
