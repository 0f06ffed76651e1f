/*
 * Maps a domains list between the service model and the UI model. The base mapping runs first.
 * Then the Domains collection is rebuilt by converting each element with the injected domain
 * mapper, in both directions.
 */
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using ServiceModelsName = Sollenix.Service.Models;
using Sollenix.UI.Models;


namespace Sollenix.UI.Mappers.ServiceMapping
{
	[SupportedVersionHash(474616799)]
    [CreatesMappingFor(typeof(DomainsList))]
	public class DomainsListServiceMapper : AutoMapper<ServiceModelsName.DomainsList, DomainsList>
	{
		private readonly IMapper<ServiceModelsName.Domain, Domain> domainMapper;

		public DomainsListServiceMapper(IMapper<ServiceModelsName.Domain, Domain> domainMapper)
		{
			this.domainMapper = domainMapper;
		}

		protected override void MapInternal(ServiceModelsName.DomainsList source, DomainsList target)
		{
			base.MapInternal(source, target);

			// Clearing before adding makes the result match the source. Without it, mapping twice
			// onto the same target would leave duplicate domains, and an empty source list would
			// keep the old entries.
			target.Domains.Clear();
			foreach (var sourceNestedModel in source.Domains)
			{
				target.Domains.Add(domainMapper.Map(sourceNestedModel));
			}
		}

		protected override void MapInternal(DomainsList source, ServiceModelsName.DomainsList target)
		{
			base.MapInternal(source, target);

			target.Domains.Clear();
			foreach (var sourceNestedModel in source.Domains)
			{
				target.Domains.Add(domainMapper.Map(sourceNestedModel));
			}
		}
	}
}
