/*
 * Converts HTTPS settings between a boolean EV certificate filter flag in the service model and a
 * filter mode in the UI model.
 */
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using ServiceModelsName = Sollenix.Service.Models;
using Sollenix.UI.Models;

namespace Sollenix.UI.Mappers.ServiceMapping
{
    [SupportedVersionHash(-2026058756)]
    [CreatesMappingFor(typeof(HttpsSettings))]
	public class HttpsSettingsServiceMapper : AutoMapper<ServiceModelsName.HttpsSettings, HttpsSettings>
	{
        protected override void MapInternal(ServiceModelsName.HttpsSettings source, HttpsSettings target)
        {
            // Only true and false are possible here, so the UI receives only All or None. Any mode
            // other than All therefore comes back as None after a round trip.
            target.FilterEVCertificateMode = source.FilterEVCertificate ? FilterEvCertificateMode.All : FilterEvCertificateMode.None;
        }

        protected override void MapInternal(HttpsSettings source, ServiceModelsName.HttpsSettings target)
        {
            // Only the All mode maps to true; every other mode value becomes false.
            target.FilterEVCertificate = source.FilterEVCertificateMode == FilterEvCertificateMode.All;
        }
    }
}
