/*
 * Maps parental control settings between the service model and the UI model. After the base
 * mapping, the Users collection is rebuilt in both directions. Each user is converted by the
 * injected user mapper.
 */
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using ServiceModelsName = Sollenix.Service.Models;
using Sollenix.UI.Models;


namespace Sollenix.UI.Mappers.ServiceMapping
{
	[SupportedVersionHash(-48617803)]
    [CreatesMappingFor(typeof(ParentalControlSettings))]
	public class ParentalControlSettingsServiceMapper : AutoMapper<ServiceModelsName.ParentalControlSettings, ParentalControlSettings>
	{
		/// <summary>
		/// This injected mapper handles every User element. The settings mapper only walks the list
		/// and leaves each user's fields to it.
		/// </summary>
		private readonly IMapper<ServiceModelsName.User, User> userMapper;

		public ParentalControlSettingsServiceMapper(IMapper<ServiceModelsName.User, User> userMapper)
		{
			this.userMapper = userMapper;
		}

		protected override void MapInternal(ServiceModelsName.ParentalControlSettings source, ParentalControlSettings target)
		{
			base.MapInternal(source, target);

			// Users is cleared before refilling, so the target holds exactly the converted source
			// users in order. An empty source leaves no users. Without the clear, repeated mapping
			// onto one target would duplicate entries.
			target.Users.Clear();
			foreach (var sourceNestedModel in source.Users)
			{
				target.Users.Add(userMapper.Map(sourceNestedModel));
			}
		}

		protected override void MapInternal(ParentalControlSettings source, ServiceModelsName.ParentalControlSettings target)
		{
			base.MapInternal(source, target);

			target.Users.Clear();
			foreach (var sourceNestedModel in source.Users)
			{
				target.Users.Add(userMapper.Map(sourceNestedModel));
			}
		}
	}
}
