/*
 * Converts network filtering settings between the global settings model and the service model,
 * both ways. It covers driver type, proxy-versus-driver filtering mode, proxy port, HTTPS
 * filtering options and upstream proxy settings. Certificate validity dates pass through the
 * Timestamp conversion, so they keep only whole seconds. Proxy settings go through the injected
 * mapper. Null nested parts of the source are skipped and leave the target's values as they were.
 */
using SolleNix.Utils.Base.DriverInstaller;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Mappers.Obsolete
{
    public class NetworkSettingsToNetworkSettingsMapper : AutoMapper<Global.Model.Settings.NetworkSettings, Models.NetworkSettings>
    {
        /// <summary>
        /// Converts proxy settings both ways; the direction is picked by the argument's type.
        /// </summary>
        private readonly IMapper<Global.Model.Settings.ProxySettings, Models.ProxySettings> _proxySettingsMapper;

        public NetworkSettingsToNetworkSettingsMapper(IMapper<Global.Model.Settings.ProxySettings, Models.ProxySettings> proxySettingsMapper)
        {
            _proxySettingsMapper = proxySettingsMapper;
        }

        protected override void MapInternal(Global.Model.Settings.NetworkSettings source, Models.NetworkSettings target)
        {
            // Driver type goes through the private Map pair below, and values outside User and
            // Kernel do not survive a round trip.
            target.DriverType = Map(source.DriverType);
            // Any filtering mode other than Proxy is reported as not using the proxy, and comes
            // back as Driver.
            target.UseAsProxy = source.FilteringMode == FilteringMode.Proxy;
            target.ProxyPort = source.SollenixProxyPort;

            // init If not inited
            target.HttpsSettings ??= new Models.HttpsSettings();

            // HTTPS fields are written into the target's existing HTTPS object when it has one, so
            // properties not set here are kept.
            target.HttpsSettings.Enabled = source.IsFilterHttpsEnabled;
            target.HttpsSettings.FilterEVCertificate = source.FilterEvCertificates;
            target.HttpsSettings.IsCertificateValid = source.IsCertificateValid;
            target.HttpsSettings.CaCertificatePageUrl = source.CertificateInstallUrl ?? string.Empty;
            // A local certificate date is converted to UTC seconds since the epoch, and fractions
            // of a second are dropped.
            target.HttpsSettings.CertificateValidDate = DateTimeToTimestampMapper.MapToTimestamp(source.CertificateValidDateTime);

            var proxySettings = source.ProxySettings;
            // A null source proxy leaves the target's proxy settings untouched.
            if (proxySettings != null)
            {
                var mapped = _proxySettingsMapper.Map(proxySettings);
                target.ProxySettings = mapped;
            }
        }

        protected override void MapInternal(Models.NetworkSettings source, Global.Model.Settings.NetworkSettings target)
        {
            target.DriverType = Map(source.DriverType);
            // Anything but the proxy flag becomes Driver filtering.
            target.FilteringMode = source.UseAsProxy ? FilteringMode.Proxy : FilteringMode.Driver;
            target.SollenixProxyPort = source.ProxyPort;

            var httpsSettings = source.HttpsSettings;
            // Without HTTPS settings in the source, all five HTTPS-related fields on the target
            // keep their current values.
            if (httpsSettings != null)
            {
                target.IsFilterHttpsEnabled = httpsSettings.Enabled;
                target.FilterEvCertificates = httpsSettings.FilterEVCertificate;
                target.IsCertificateValid = httpsSettings.IsCertificateValid;
                target.CertificateInstallUrl = httpsSettings.CaCertificatePageUrl;
                // A null timestamp becomes default(DateTime); otherwise the date comes back in
                // UTC.
                target.CertificateValidDateTime = DateTimeToTimestampMapper.MapToDateTime(httpsSettings.CertificateValidDate);
            }

            var proxySettings = source.ProxySettings;
            if (proxySettings != null)
            {
                var mapped = _proxySettingsMapper.Map(proxySettings);
                target.ProxySettings = mapped;
            }
        }

        /// <summary>
        /// Any driver type other than User or Kernel is reported as Unknown.
        /// </summary>
        private static Models.DriverType Map(DriverType type)
        {
            return type switch
            {
                DriverType.User => Models.DriverType.TransparentMode,
                DriverType.Kernel => Models.DriverType.Kernel,
                _ => Models.DriverType.Unknown,
            };
        }

        /// <summary>
        /// Every service value other than Kernel, including Unknown, is stored as User, so Unknown does
        /// not round-trip.
        /// </summary>
        private static DriverType Map(Models.DriverType type)
        {
            // The most prior way
            if (type == Models.DriverType.Kernel)
            {
                return DriverType.Kernel;
            }

            return DriverType.User;
        }
    }
}
