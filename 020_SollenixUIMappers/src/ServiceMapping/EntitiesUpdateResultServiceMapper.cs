/*
 * Maps a batch of entity update results between the service model and the UI model. The base
 * mapping runs first. Then the Result collection is rebuilt element by element through the
 * injected single-result mapper. Both directions follow the same steps.
 */
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using ServiceModelsName = Sollenix.Service.Models;
using Sollenix.UI.Models;


namespace Sollenix.UI.Mappers.ServiceMapping
{
	[SupportedVersionHash(-481201811)]
    [CreatesMappingFor(typeof(EntitiesUpdateResult))]
	public class EntitiesUpdateResultServiceMapper : AutoMapper<ServiceModelsName.EntitiesUpdateResult, EntitiesUpdateResult>
	{
		/// <summary>
		/// This injected mapper converts each EntityUpdateResult. The batch mapper only walks the
		/// collection and relies on it for every element's fields.
		/// </summary>
		private readonly IMapper<ServiceModelsName.EntityUpdateResult, EntityUpdateResult> entityUpdateResultMapper;

		public EntitiesUpdateResultServiceMapper(IMapper<ServiceModelsName.EntityUpdateResult, EntityUpdateResult> entityUpdateResultMapper)
		{
			this.entityUpdateResultMapper = entityUpdateResultMapper;
		}

		protected override void MapInternal(ServiceModelsName.EntitiesUpdateResult source, EntitiesUpdateResult target)
		{
			base.MapInternal(source, target);

			// Result is cleared before refilling, so it ends with one converted entry per source
			// item in source order. Entries left from the base step or an earlier mapping are
			// dropped, and an empty source gives an empty Result.
			target.Result.Clear();
			foreach (var sourceNestedModel in source.Result)
			{
				target.Result.Add(entityUpdateResultMapper.Map(sourceNestedModel));
			}
		}

		protected override void MapInternal(EntitiesUpdateResult source, ServiceModelsName.EntitiesUpdateResult target)
		{
			base.MapInternal(source, target);

			target.Result.Clear();
			foreach (var sourceNestedModel in source.Result)
			{
				target.Result.Add(entityUpdateResultMapper.Map(sourceNestedModel));
			}
		}
	}
}
