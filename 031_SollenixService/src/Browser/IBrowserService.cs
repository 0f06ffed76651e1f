/*
 * Contract for checking browser support by name and getting a client's default extension manifest.
 */
#region

using Sollenix.Global.Model.Browser;

#endregion

namespace Sollenix.Service.Browser
{    
    public interface IBrowserService
    {
        ExtensionManifest GetDefaultBrowserManifest(string clientId);
        bool IsSupported(string browserName);
    }
}
