using Sollenix.UI.Utils;
using SolleNix.Utils.Windows;

namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    /// Opens the browser's extension store on the assistant extension's page
    /// </summary>
    public sealed class ClientBrowserAssistantService : IClientBrowserAssistantService
    {
        public void OpenExtensionStoreForBrowser(string browserName)
        {
            BrowserUtils.OpenBrowser(BrowserExtensionUtils.GetExtensionUrl(browserName));
        }
    }
}
