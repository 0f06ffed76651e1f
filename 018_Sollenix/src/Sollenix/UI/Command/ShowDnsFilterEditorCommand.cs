/*
 * ShowFilterEditorCommand preset with true as its constructor argument.
 */
namespace Sollenix.UI.Command
{
    public class ShowDnsFilterEditorCommand : ShowFilterEditorCommand
    {
        public ShowDnsFilterEditorCommand() : base(true)
        {
        }
    }
}
