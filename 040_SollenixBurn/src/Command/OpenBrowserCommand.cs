/*
 * Command that passes its string parameter, a URL, to WindowsTools.OpenBrowser when executed.
 */
using Sollenix.Burn.Commons;

namespace Sollenix.Burn.Command
{
    public class OpenBrowserCommand : DelegateCommand<string>
    {
        public OpenBrowserCommand() : base(ExecuteCommand)
        {
        }

        private static void ExecuteCommand(string url)
        {
        	WindowsTools.OpenBrowser(url);
        }
    }
}
