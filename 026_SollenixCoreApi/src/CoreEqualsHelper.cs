/*
 * Compares two values with an IEqualityComparer<T> looked up from the process-wide TinyIoC
 * container, so each type's equality rule lives in a registered comparer class rather than in the
 * type itself. RegisterEqualityComparers fills the container with comparers for configuration and
 * userscript types. It must run before Equals is used for any of those types, because Equals
 * resolves the comparer on every call instead of caching it.
 */
using Sollenix.Core.Api.Driver;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Api.Userscripts;
using Sollenix.CoreApi.AdapterClassComparison;
using Sollenix.CoreApi.Api;
using Sollenix.CoreApi.Driver.Configuration;
using Sollenix.CoreApi.ProcessNetwork;
using System.Collections.Generic;
using TinyIoC;

namespace Sollenix.CoreApi
{
    /// <summary>
    /// Class helps to compare objects via generic IEqualityComparer
    /// </summary>
    public static class CoreEqualsHelper
    {
        /// <summary>
        /// Always reads TinyIoCContainer.Current, so registrations and lookups here share the one
        /// container that any other code using Current also sees.
        /// </summary>
        private static TinyIoCContainer IocContainer
        {
            get { return TinyIoCContainer.Current; }
        }

        /// <summary>
        /// Resolves the comparer for T afresh on every call and delegates to it, so the handling of
        /// nulls or distinct instances is whatever that comparer does. T is inferred from the
        /// static types at the call site, so a value typed as a base class is compared with the
        /// base class's comparer.
        /// </summary>
        public static bool Equals<T>(T one, T other)
        {
            return GetComparer<T>().Equals(one, other);
        }

        private static IEqualityComparer<T> GetComparer<T>()
        {
            return IocContainer.Resolve<IEqualityComparer<T>>();
        }

        /// <summary>
        /// Registers equality comparers for common types.
        /// </summary>
        public static void RegisterEqualityComparers()
        {
            // Each registration binds IEqualityComparer of one type to its comparer class, which
            // is the exact key Equals<T> resolves with, so a type left out here cannot be compared
            // through Equals.
            IocContainer.Register<IEqualityComparer<ClickedLinksInterceptionConfiguration>, ClickedLinksInterceptionComparer>();
            IocContainer.Register<IEqualityComparer<ParentalControlConfiguration>, ParentalControlConfigurationEqualityComparer>();
            IocContainer.Register<IEqualityComparer<SafeBrowsingConfiguration>, SafeBrowsingConfigurationEqualityComparer>();
            IocContainer.Register<IEqualityComparer<CoreDefaultOverrides>, CoreDefaultOverridesComparer>();
            IocContainer.Register<IEqualityComparer<StealthModeConfiguration>, StealthModeConfigurationEqualityComparer>();
            IocContainer.Register<IEqualityComparer<CoreConfiguration>, CoreConfigurationComparer>();
            IocContainer.Register<IEqualityComparer<FilteredApplication>, Sollenix.CoreApi.AdapterClassComparison.FilteredApplicationEqualityComparer>();
            IocContainer.Register<IEqualityComparer<FilterConfiguration>, FilterConfigurationComparer>();
            IocContainer.Register<IEqualityComparer<HarConfiguration>, HarConfigurationComparer>();
            IocContainer.Register<IEqualityComparer<DriverConfiguration>, DriverConfigurationComparer>();
            IocContainer.Register<IEqualityComparer<AntiDpiConfiguration>, AntiDpiConfigurationComparer>();
            IocContainer.Register<IEqualityComparer<HttpsFilteringConfiguration>, HttpsFilteringConfigurationEqualityComparer>();
            IocContainer.Register<IEqualityComparer<FilteringConfiguration>, FilteringConfigurationComparer>();
            IocContainer.Register<IEqualityComparer<ProxyServerConfiguration>, AdapterClassComparison.ProxyServerConfigurationEqualityComparer>();
            IocContainer.Register<IEqualityComparer<ProxyHttpsFilteringSecureDnsConfig>, ProxyHttpsFilteringSecureDnsConfigEqualityComparer>();
            IocContainer.Register<IEqualityComparer<ProxyHttpsFilteringEchClientConfig>, ProxyHttpsFilteringEchClientConfigEqualityComparer>();
            IocContainer.Register<IEqualityComparer<PerAppTrustConfiguration>, PerAppTrustConfigurationEqualityComparer>();
            IocContainer.Register<IEqualityComparer<KeepAliveSettings>, KeepAliveSettingsEqualityComparer>();

            IocContainer.Register<IEqualityComparer<CoreApiConfiguration>, CoreApiConfigurationComparer>();

            IocContainer.Register<IEqualityComparer<UserscriptRequire>, UserscriptRequireEqualityComparer>();
            IocContainer.Register<IEqualityComparer<UserscriptResource>, UserscriptResourceEqualityComparer>();
            IocContainer.Register<IEqualityComparer<UserscriptMeta>, UserscriptMetaEqualityComparer>();
            IocContainer.Register<IEqualityComparer<UserscriptConfiguration>, UserscriptConfigurationEqualityComparer>();

            // Registered by concrete class rather than by interface, so it is resolved by its own
            // type name and never through Equals<T>; AsSingleton makes every resolution return one
            // shared instance.
            IocContainer.Register<HttpsFilteredApplicationEqualityComparer>().AsSingleton();

            // Also registered by concrete class, with no lifetime set here.
            IocContainer.Register<ProxyServerConfigurationEqualityComparer>();
        }
    }
}
