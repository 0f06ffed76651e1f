/*
 * Maps the HTTPS filtering fields, which live flat on the network model, to and from the UI
 * HttpsSettings object. The UI shows the EV certificate mode as three states, but the model keeps
 * it as one boolean. So mapping to the UI may call the IPC client to read the EV exclusions list
 * when choosing between All and None. Dates pass through ToSciter and FromSciter.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using System.Diagnostics.CodeAnalysis;

    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Domains;
    using Sollenix.Ipc.Client;
    using Sollenix.UI.Sciter;

    using SolleNix.Sciter.Types;

    [CreatesMappingFor(typeof(HttpsSettings))]
    [SupportedVersionHash(-2026058756)]
    [ExcludeFromCodeCoverage]
    public class NetworkSettingsToHttpsSettingsMapper
        : AutoMapper<Global.Model.Settings.NetworkSettings, HttpsSettings>
    {
        /// <summary>
        /// Used only to read the EV exclusions domain list while mapping toward the UI.
        /// </summary>
        private readonly IUiApplicationApiClient m_ApiClient;

        public NetworkSettingsToHttpsSettingsMapper(IUiApplicationApiClient apiClient)
        {
            m_ApiClient = apiClient;
        }

        protected override void MapInternal(Global.Model.Settings.NetworkSettings source, HttpsSettings target)
        {
            target.Enabled = source.IsFilterHttpsEnabled;
            // May call the IPC client, so mapping toward the UI is not purely in-memory.
            target.FilterEVCertificateMode = GetFilterEvCertificateMode(source);
            target.CaCertificatePageUrl = source.CertificateInstallUrl;
            target.CertificateValidDate = source.CertificateValidDateTime.ToSciter();
        }

        protected override void MapInternal(HttpsSettings source, Global.Model.Settings.NetworkSettings target)
        {
            target.IsFilterHttpsEnabled = source.Enabled;
            // Only Selected (listed websites only) is stored; All (except the listed websites) and None both
            // save as false.
            target.FilterEvCertificates = source.FilterEVCertificateMode == FilterEvCertificateMode.Selected;
            target.CertificateInstallUrl = source.CaCertificatePageUrl;
            target.CertificateValidDateTime = source.CertificateValidDate.FromSciter();
        }

        private FilterEvCertificateMode GetFilterEvCertificateMode(Global.Model.Settings.NetworkSettings source)
        {
            // A true flag wins regardless of the exclusions list. Selected therefore round-trips,
            // while All comes back only if the list is still enabled.
            if (source.FilterEvCertificates)
            {
                return FilterEvCertificateMode.Selected;
            }
            
            // A missing list or a disabled list gives None; an enabled exclusions list gives All.
            return m_ApiClient.GetDomainsList(DomainsListType.EvExclusions)?.Enabled ?? false 
                ? FilterEvCertificateMode.All 
                : FilterEvCertificateMode.None; 
        }
    }
}
