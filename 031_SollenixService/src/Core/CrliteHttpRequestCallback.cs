using Sollenix.Core.Api.CRLite;
using Sollenix.Core.ProxyServer;
using Sollenix.Network.Core;

namespace Sollenix.Service.Core
{
    /// <summary>
    /// CRlite API callback handler
    /// </summary>
    public class CrliteHttpRequestCallback : BaseRequestCallback, ICRLiteHttpRequestCallback
    {
    }
}
