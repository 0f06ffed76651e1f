using TrafInsp;
using ValbeTor.TrafInsp.Domain.Service;

namespace Sollenix.TrafInsp.Plugin
{
    public partial class SollenixPlugin
    {
        /// <summary>
        /// The plug-in's configuration list, served to the gateway by GetConfigList.
        /// </summary>
        private PluginConfig config;

        /// <summary>
        /// A request is blocked when the ad-block service matches a blocking rule for its URL.
        /// </summary>
        private static bool ShouldBlockRequest(IAdBlockService service, string url, string referrer, HTTPRequest request)
        {
            return service.IsUrlFiltered(url, referrer, request);
        }
    }
}
