namespace Sollenix.Network.Core
{
    using Sollenix.Core;
    using Sollenix.Core.Api.ProxyServer.Configs;
    using Sollenix.Core.Helpers;
    using Sollenix.Core.Utils;

    /// <summary>
    /// The core helpers the service calls as Network.Core.CoreUtils; each stands in the core bindings under
    /// another name (CoreLibs, ProxyUtils), which this class names.
    /// </summary>
    public static class CoreUtils
    {
        public static CoreVersions GetVersions() => CoreLibs.GetVersions();

        public static DefaultFilteringSettings GetDefaultFilteringSettings() => CoreLibs.GetDefaultFilteringSettings();

        public static string GetTld1(string host) => ProxyUtils.GetTld1Domain(host);

        public static void InvokeNativeCrash() => ProxyUtils.InvokeNativeCrash();
    }
}
