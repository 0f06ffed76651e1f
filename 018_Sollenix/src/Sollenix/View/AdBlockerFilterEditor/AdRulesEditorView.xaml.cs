/*
 * Scrolling helpers called from the editor window's Loaded handler, bringing the selected filter
 * and the rules grid's new-rule placeholder row into view.
 */
namespace Sollenix.View.AdBlockerFilterEditor
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    using ICSharpCode.AvalonEdit;

    public partial class AdBlockerFilterEditorView
    {
        private void ScrollToSelectedFilter()
        {
            var rule = this.DataGridInstalledFilters.SelectedItem;

            // With no filter selected nothing is scrolled.
            if (rule != null)
            {
                this.DataGridInstalledFilters.ScrollIntoView(rule);
            }
        }

        private void ScrollToNewRulePlaceholder()
        {
            this.DataGridFilterRules.ScrollIntoView(CollectionView.NewItemPlaceholder);
        }
    }
}
