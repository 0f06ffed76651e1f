/*
 * Declares the utility operations that CoreApiUtils implements: rule validation, top-level domain
 * lookup, default filtering settings, process name lookup, version and update channel queries, and
 * a native crash trigger.
 */
namespace Sollenix.CoreApi.Api
{
    using SolleNix.Utils.Base.Logging;

    using Sollenix.Core.AGApi;
    using Sollenix.Core.Api.ProxyServer.Configs;
    using Sollenix.Core.Helpers;

    public interface ICoreApiUtils
    {
        bool IsRuleValid(string ruleText);

        string GetTld1Domain(string host);

        DefaultFilteringSettings GetDefaultFilteringSettings();

        void InvokeNativeCrash();

        string GetProcessName(uint processId);

        CoreVersions GetVersions();

        AGCoreApi.AGAppUpdateChannel GetCoreUpdateChannel();
    }
}
