/*
 * Maps proxy settings between the model and the UI. The proxy type enum goes through
 * SciterConversionHelper.ConvertEnum. Host, port and credentials go to the
 * ManualProxyConfiguration mapper, which reads them straight off the model ProxySettings. The
 * manual fields are mapped whatever the proxy type is.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;
    using Sollenix.UI.Sciter;

    using SolleNix.Sciter.Types;

    [CreatesMappingFor(typeof(ProxySettings))]
    [SupportedVersionHash(2)]
    public class ProxySettingsMapper : AutoMapper<Global.Model.Settings.ProxySettings, SolleNix.Sciter.Types.ProxySettings>
    {
        private readonly IMapper<Global.Model.Settings.ProxySettings, ManualProxyConfiguration> m_ProxySettingsToManualProxyCofigMapper;

        public ProxySettingsMapper(IMapper<Global.Model.Settings.ProxySettings, ManualProxyConfiguration> proxySettingsToManualProxyCofigMapper)
        {
            m_ProxySettingsToManualProxyCofigMapper = proxySettingsToManualProxyCofigMapper;
        }

        protected override void MapInternal(Global.Model.Settings.ProxySettings source, SolleNix.Sciter.Types.ProxySettings target)
        {
            target.ProxySettingsType = SciterConversionHelper.ConvertEnum<Global.Model.Enums.ProxySettingsType, ProxySettingsType>(source.ProxySettingsType);
            // Passes the whole model object, because the manual host, port and credentials sit
            // flat on it.
            target.ManualProxyConfiguration = m_ProxySettingsToManualProxyCofigMapper.Map(source);
        }

        protected override void MapInternal(SolleNix.Sciter.Types.ProxySettings source, Global.Model.Settings.ProxySettings target)
        {
            target.ProxySettingsType = SciterConversionHelper.ConvertEnum<ProxySettingsType, Global.Model.Enums.ProxySettingsType>(source.ProxySettingsType);
            // Writes the manual fields back directly onto the target ProxySettings.
            m_ProxySettingsToManualProxyCofigMapper.Map(source.ManualProxyConfiguration, target);
        }
    }
}
