using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sollenix.UI.Controls
{
    /// <summary>
    /// Base of the inner dialogs; their look comes from the BaseDialogControlStyle and
    /// BaseDialogControlBackStyle resources.
    /// </summary>
    public class BaseDialogControl : UserControl
    {
        public BaseDialogControl()
        {
            Loaded += (sender, args) =>
            {
                if (EnableAutoFocus)
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                }
            };
        }

        /// <summary>
        /// Gets whether the dialog moves the keyboard focus to its first control when it is shown
        /// </summary>
        protected virtual bool EnableAutoFocus => true;

        /// <summary>
        /// Gets the search box that CTRL + F focuses (none by default)
        /// </summary>
        protected virtual TextBox TextBoxFocusedOnControlFKeyDown => null;

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            var searchBox = TextBoxFocusedOnControlFKeyDown;
            if (searchBox != null && e.Key == Key.F && Keyboard.Modifiers == ModifierKeys.Control)
            {
                searchBox.Focus();
                e.Handled = true;
                return;
            }

            base.OnPreviewKeyDown(e);
        }
    }
}
