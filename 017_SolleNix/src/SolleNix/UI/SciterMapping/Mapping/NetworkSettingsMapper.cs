/*
 * Translates network settings between the global model and the Sciter UI type, in both directions.
 * The driver type goes through BidirectionalMappingHelper, and the proxy port is copied as is. The
 * FilteringMode flags are reduced to a single UseAsProxy boolean and rebuilt from it. Nested proxy
 * settings are delegated to one injected mapper, and HTTPS settings to the other.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Enums;

    using SolleNix.Sciter.Types;

    [CreatesMappingFor(typeof(SolleNix.Sciter.Types.NetworkSettings))]
    [SupportedVersionHash(-1778597514)]
    public class NetworkSettingsMapper : AutoMapper<Global.Model.Settings.NetworkSettings, SolleNix.Sciter.Types.NetworkSettings>
    {
        /// <summary>
        /// Works on the whole network model, because the HTTPS fields sit flat on it rather than in
        /// a nested object.
        /// </summary>
        private readonly IMapper<Global.Model.Settings.NetworkSettings, HttpsSettings> m_NetworkToHttpsSettingsMapper;
        private readonly IMapper<Global.Model.Settings.ProxySettings, SolleNix.Sciter.Types.ProxySettings> m_ProxySettingsMapper;

        public NetworkSettingsMapper(
            IMapper<Global.Model.Settings.NetworkSettings, HttpsSettings> networkToHttpsSettingsMapper,
            IMapper<Global.Model.Settings.ProxySettings, SolleNix.Sciter.Types.ProxySettings> proxySettingsMapper)
        {
            m_NetworkToHttpsSettingsMapper = networkToHttpsSettingsMapper;
            m_ProxySettingsMapper = proxySettingsMapper;
        }

        protected override void MapInternal(Global.Model.Settings.NetworkSettings source, SolleNix.Sciter.Types.NetworkSettings target)
        {
            target.DriverType = BidirectionalMappingHelper.Convert<SolleNix.Utils.Base.DriverInstaller.DriverType, SolleNix.Sciter.Types.DriverType>(source.DriverType);
            target.ProxyPort = source.SollenixProxyPort;
            target.UseAsProxy = IsProxyEnabled(source.FilteringMode);
            // The one-argument Map returns a proxy settings object that replaces
            // target.ProxySettings, unlike the HTTPS step below.
            target.ProxySettings = m_ProxySettingsMapper.Map(source.ProxySettings);

            // The two-argument Map writes into the target's existing HttpsSettings object instead
            // of assigning a new one.
            m_NetworkToHttpsSettingsMapper.Map(source, target.HttpsSettings);
        }

        protected override void MapInternal(SolleNix.Sciter.Types.NetworkSettings source, Global.Model.Settings.NetworkSettings target)
        {
            target.DriverType = BidirectionalMappingHelper.Convert<SolleNix.Sciter.Types.DriverType, SolleNix.Utils.Base.DriverInstaller.DriverType>(source.DriverType);
            target.SollenixProxyPort = source.ProxyPort;
            target.FilteringMode = BuildFilteringMode(source.UseAsProxy);
            target.ProxySettings = m_ProxySettingsMapper.Map(source.ProxySettings);

            // In reverse, the HTTPS values are written straight onto the network model passed as
            // target.
            m_NetworkToHttpsSettingsMapper.Map(source.HttpsSettings, target);
        }

        private static bool IsProxyEnabled(FilteringMode filteringMode)
        {
            // Tests only the Proxy bit, so Driver|Proxy gives true and Driver alone gives false;
            // any other flags are ignored.
            return (filteringMode & FilteringMode.Proxy) == FilteringMode.Proxy;
        }

        private static FilteringMode BuildFilteringMode(bool useAsProxy)
        {
            // Driver is always set, so true gives Driver|Proxy and false gives Driver only; any
            // other flags the model held before are not kept.
            var filteringMode = FilteringMode.Driver;

            if (useAsProxy)
            {
                filteringMode |= FilteringMode.Proxy;
            }

            return filteringMode;
        }
    }
}
