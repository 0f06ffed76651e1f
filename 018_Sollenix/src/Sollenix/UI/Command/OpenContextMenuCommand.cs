/*
 * Opens the context menu of the FrameworkElement passed as the command parameter, anchored to that
 * element. It does nothing for a null parameter or an element without a menu.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Sollenix.UI.Command
{
    public class OpenContextMenuCommand : Sollenix.Command.DelegateCommand<System.Windows.FrameworkElement>
    {
        public OpenContextMenuCommand()
            : base(OnExecuteCommand)
        {
        }

        private static void OnExecuteCommand(object opener)
        {
            if (opener == null) return;

            var element = (System.Windows.FrameworkElement)opener;
            if (element.ContextMenu == null) return;

            // Set before IsOpen so the popup is positioned against this element.
            element.ContextMenu.PlacementTarget = element;

            element.ContextMenu.IsOpen = true;
        }
    }
}
