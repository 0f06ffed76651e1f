/*
 * Code-behind that opens or closes a clicked button's context menu on each click.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sollenix.View.Settings.Blocks
{
	public partial class InstalledUserscriptsBlockView : UserControl
	{
		private void OnMenuButtonClick(object sender, RoutedEventArgs e)
		{
			FrameworkElement frameworkElement = sender as FrameworkElement;
			// Clicks from a non-element sender or an element without a context menu do nothing.
			if (frameworkElement == null || frameworkElement.ContextMenu == null)
			{
				return;
			}
			frameworkElement.ContextMenu.IsOpen = !frameworkElement.ContextMenu.IsOpen;
		}
	}
}
