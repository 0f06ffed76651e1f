/*
 * Code-behind for a settings view whose only logic toggles the context menu attached to whichever
 * element raised a routed event.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sollenix.View.Settings.Blocks
{
    /// <summary>
    /// Interaction logic for InstalledAdFiltersBlockView.xaml
    /// </summary>
    public partial class InstalledAdFiltersBlockView : UserControl
    {
        public InstalledAdFiltersBlockView()
        {
            this.InitializeComponent();
        }

        private void FilterOpenContextMenu(object sender, RoutedEventArgs e)
        {
            var button = sender as FrameworkElement;
            if (button != null)
            {
                if (button.ContextMenu != null)
                {
                    // Flipping IsOpen makes repeated clicks alternate between opening and closing;
                    // senders without a context menu are ignored.
                    button.ContextMenu.IsOpen = !button.ContextMenu.IsOpen;
                }
            }
        }
    }
}
