/*
 * Copies the four company fields Uid, Name, Description and Icon between the service statistics
 * Company and the Sciter Company, with one assignment per field in each direction.
 */
namespace Sollenix.UI.SciterMapping.Mapping.Statistics
{
    using Commons.Mapping;
    using Sollenix.Service.Models.Model.Statistics;
    using SolleNix.Utils.HashUtils;

    /// <summary>
    /// Mapping Service statistics model Company to Sciter Company model
    /// </summary>
    [CreatesMappingFor(typeof(global::SolleNix.Sciter.Types.Company))]
    [SupportedVersionHash(-1935409181)]
    public class CompanyToSciterCompanyMapper : MapperBase<global::Sollenix.Service.Models.Model.Statistics.Company, SolleNix.Sciter.Types.Company>
    {
        /// <inheritdoc />
        protected override void MapInternal(Company source, SolleNix.Sciter.Types.Company target)
        {
            // Nothing else in this class copies fields, so a field added to either Company type
            // needs a line here and a matching line in the reverse method.
            target.Uid = source.Uid;
            target.Name = source.Name;
            target.Description = source.Description;
            target.Icon = source.Icon;
        }

        /// <inheritdoc />
        protected override void MapInternal(SolleNix.Sciter.Types.Company source, Company target)
        {
            target.Uid = source.Uid;
            target.Name = source.Name;
            target.Description = source.Description;
            target.Icon = source.Icon;
        }
    }
}
