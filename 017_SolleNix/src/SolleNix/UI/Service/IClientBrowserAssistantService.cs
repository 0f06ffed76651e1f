namespace Sollenix.UI.Service
{
    /// <summary>
    /// Service for assistant dialog
    /// </summary>
    public interface IClientBrowserAssistantService
    {
        /// <summary>
        /// Opens extension store for specific browser
        /// </summary>
        /// <param name="browserName">Browser name</param>
        void OpenExtensionStoreForBrowser(string browserName);
    }
}
