/*
 * Reads the clipboard text and runs the routed Paste command with it on the given element. It then
 * clears keyboard focus and puts it back on that element.
 */
using System.Windows;
using Sollenix.Command;
using System.Windows.Input;

namespace Sollenix.UI.Command
{
    public class PasteWithUriValidateCommand : DelegateCommand<UIElement>
    {
        public PasteWithUriValidateCommand() : base(ExecuteCommand)
        { }

        private static void ExecuteCommand(UIElement uiElement)
        {
            string s =  Clipboard.GetText();
            ApplicationCommands.Paste.Execute(s, uiElement);
            Keyboard.ClearFocus();
            Keyboard.Focus(uiElement);
        }
    }
}
