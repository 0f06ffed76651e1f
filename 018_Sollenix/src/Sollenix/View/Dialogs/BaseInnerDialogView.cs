/*
 * Base control for inner dialog views; its header handler drags the window that holds the clicked
 * element.
 */
namespace Sollenix.View.Dialogs
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using SolleNix.Utils.UI.Wpf;

    public class BaseInnerDialogView : UserControl
    {
        protected void HeaderOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var d = sender as DependencyObject;
            // Senders that aren't DependencyObjects are ignored, since Window.GetWindow needs one
            // to find the window.
            if (d == null)
            {
                return;
            }
            WpfUtils.DragMoveQuietly(Window.GetWindow(d), e);
        }
    }
}
