/*
 * A rich text box placed inside a CheckBox, so that clicks on its text toggle the box while clicks
 * on hyperlinks still follow the link.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.Burn.Controls;
public class ToggleParentCheckBoxRichTextBox : RichTextBox
{
    protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
    {
        // Hyperlink clicks keep default handling so the link still works; the check walks up from
        // the clicked element.
        if (IsInsideHyperlink(e.OriginalSource as DependencyObject))
        {
            base.OnPreviewMouseLeftButtonDown(e);
            return;
        }

        var parentCheckBox = WpfUtils.FindParent<CheckBox>(this);
        if (parentCheckBox is not null)
        {
            // A null (indeterminate) state counts as unchecked, so it becomes true; Handled stops
            // the text box from taking the click.
            parentCheckBox.IsChecked = !parentCheckBox.IsChecked.GetValueOrDefault();
            e.Handled = true;
            return;
        }

        base.OnPreviewMouseLeftButtonDown(e);
    }

    private static bool IsInsideHyperlink(DependencyObject? dependencyObject)
    {
        while (dependencyObject is not null)
        {
            if (dependencyObject is Hyperlink)
            {
                return true;
            }

            dependencyObject = GetParent(dependencyObject);
        }

        return false;
    }

    private static DependencyObject? GetParent(DependencyObject dependencyObject)
    {
        // Inline elements such as Run or Hyperlink are not visuals, so their content parent is
        // used here, because VisualTreeHelper.GetParent would throw on them.
        if (dependencyObject is FrameworkContentElement fce)
            return fce.Parent;

        return VisualTreeHelper.GetParent(dependencyObject) ?? LogicalTreeHelper.GetParent(dependencyObject);
    }
}
