/*
 * A ClientMessage that carries a single IsOpened flag, fixed at construction by its private
 * setter.
 */
namespace Sollenix.UI.Events
{
    public class FilterEditorStatusChangedMessage : ClientMessage
    {
        public  bool IsOpened { get; private set; }

        public FilterEditorStatusChangedMessage(bool isOpened)
        {
            this.IsOpened = isOpened;
        }
    }
}
