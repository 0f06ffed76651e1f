/*
 * Exposes a lazily created singleton that forwards utility calls to the core libraries, the proxy
 * helpers and a Win32 process lookup. The core library path is logged once, when the type is first
 * initialized.
 */
namespace Sollenix.CoreApi.Api
{
    using System;

    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Windows;

    using Sollenix.CoreApi.ProcessNetwork;

    using Sollenix.Core;
    using Sollenix.Core.AGApi;
    using Sollenix.Core.Api.ProxyServer.Configs;
    using Sollenix.Core.Helpers;
    using Sollenix.Core.Utils;

    public class CoreApiUtils : ICoreApiUtils
    {
        /// <summary>
        /// Lazy in its default mode creates the instance once, even when several threads read
        /// Instance at the same time.
        /// </summary>
        private static readonly Lazy<CoreApiUtils> CoreApiUtilsLazyInstance = new Lazy<CoreApiUtils>(() => new CoreApiUtils());

        /// <summary>
        /// Runs before the first use of the type, so the library path is logged before any member
        /// call.
        /// </summary>
        static CoreApiUtils()
        {
            Logger.Info(
                "Sollenix.Core Dll path: {0}",
                CoreLibsDllProvider.Instance.LibsDllPath);
        }

        public static CoreApiUtils Instance
        {
            get
            {
                return CoreApiUtilsLazyInstance.Value;
            }
        }

        public DefaultFilteringSettings GetDefaultFilteringSettings()
        {
            return Sollenix.Core.CoreLibs.GetDefaultFilteringSettings();
        }

        public string GetProcessName(uint processId)
        {
            return Win32Processes.GetProcessName(processId, hasAdministratorRights:false);
        }

        public string GetTld1Domain(string host)
        {
            return ProxyUtils.GetTld1Domain(host);
        }

        public CoreVersions GetVersions()
        {
            return Sollenix.Core.CoreLibs.GetVersions();
        }

        public void InvokeNativeCrash()
        {
            ProxyUtils.InvokeNativeCrash();
        }

        public bool IsRuleValid(string ruleText)
        {
            return ProxyUtils.IsRuleValid(ruleText);
        }

        public AGCoreApi.AGAppUpdateChannel GetCoreUpdateChannel()
        {
            // Returns the type's default value without consulting the core libraries.
            return default(AGCoreApi.AGAppUpdateChannel);
        }
    }
}
