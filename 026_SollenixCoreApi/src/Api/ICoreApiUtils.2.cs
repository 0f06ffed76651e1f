using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Helpers;

namespace Sollenix.CoreApi.Api
{
    /// <summary>
    ///  The interface contains CoreApi utilities
    /// </summary>
    public interface ICoreApiUtils
    {
        /// <summary>
        /// Gets structure which contains data about the core library versions
        /// </summary>
        /// <returns>Versions description structure</returns>
        CoreVersions GetVersions();

        /// <summary>
        /// Gets the name of process
        /// </summary>
        /// <param name="processId">Process id</param>
        /// <returns>Process name</returns>
        string GetProcessName(uint processId);

        /// <summary>
        /// Collects filtering settings from default filtering rules
        /// </summary>
        /// <returns>Default filtering settings</returns>
        DefaultFilteringSettings GetDefaultFilteringSettings();

        /// <summary>
        /// Check is rule text valid
        /// </summary>
        /// <param name="ruleText">Rule text</param>
        /// <returns>Rule text validation result</returns>
        bool IsRuleValid(string ruleText);

        /// <summary>
        /// Returns the first-level domain part of the given host as computed by the core library.
        /// Callers that compare hosts by domain should pass hosts through this method instead of
        /// splitting them on dots themselves, so that both sides are reduced the same way.
        /// </summary>
        string GetTld1Domain(string host);

        /// <summary>
        /// Deliberately causes a crash inside the native core library. It does not return normally,
        /// so it must never be reached from ordinary filtering paths.
        /// </summary>
        void InvokeNativeCrash();
    }
}
