/*
 * Maps a regional filters list between the service model and the UI model. The base mapping runs
 * first. Then the RegionalFilter collection is rebuilt by converting each element with the
 * injected regional filter mapper. Both directions follow the same steps.
 */
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using ServiceModelsName = Sollenix.Service.Models;
using Sollenix.UI.Models;


namespace Sollenix.UI.Mappers.ServiceMapping
{
	[SupportedVersionHash(-1583657375)]
    [CreatesMappingFor(typeof(RegionalFiltersList))]
	public class RegionalFiltersListServiceMapper : AutoMapper<ServiceModelsName.RegionalFiltersList, RegionalFiltersList>
	{
		/// <summary>
		/// This injected mapper converts each RegionalFilter element. The same instance serves both
		/// directions through its two Map overloads.
		/// </summary>
		private readonly IMapper<ServiceModelsName.RegionalFilter, RegionalFilter> regionalFilterMapper;

		public RegionalFiltersListServiceMapper(IMapper<ServiceModelsName.RegionalFilter, RegionalFilter> regionalFilterMapper)
		{
			this.regionalFilterMapper = regionalFilterMapper;
		}

		protected override void MapInternal(ServiceModelsName.RegionalFiltersList source, RegionalFiltersList target)
		{
			base.MapInternal(source, target);

			// The collection is cleared before refilling, so it ends with one converted filter per
			// source filter, in source order. Entries from the base step or an earlier mapping
			// onto this target are discarded, and an empty source gives an empty list.
			target.RegionalFilter.Clear();
			foreach (var sourceNestedModel in source.RegionalFilter)
			{
				target.RegionalFilter.Add(regionalFilterMapper.Map(sourceNestedModel));
			}
		}

		protected override void MapInternal(RegionalFiltersList source, ServiceModelsName.RegionalFiltersList target)
		{
			base.MapInternal(source, target);

			target.RegionalFilter.Clear();
			foreach (var sourceNestedModel in source.RegionalFilter)
			{
				target.RegionalFilter.Add(regionalFilterMapper.Map(sourceNestedModel));
			}
		}
	}
}
