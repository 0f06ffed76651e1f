using Sollenix.Core.Api.Safebrowsing;
using Sollenix.Core.ProxyServer;
using Sollenix.Network.Core;

namespace Sollenix.Service.Core
{
    /// <summary>
    /// Safebrowsing API callback handler
    /// </summary>
    public class SafebrowsingRequestCallback : BaseRequestCallback, ISafebrowsingRequestCallback
    {
    }
}
