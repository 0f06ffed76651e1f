using System;
using SolleNix.Utils.Base.Logging;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.Filtering;
using Sollenix.Service.Models.Model.AdBlocker;
using FilterListMetadata = global::FilterListManager.FilterListMetadata;

namespace Sollenix.Service.AdBlocker
{
	/// <summary>
	/// Service for handling subscription states which has a type a <see cref="FilterSubscriptionType.Standard"/>
	/// </summary>
	public class StandardFilterSubscriptionStateService : FilterSubscriptionStateServiceBase, IStandardFilterSubscriptionStateService
	{
		/// <summary>
		/// Initializes a <see cref="IFilterSubscriptionStateServiceBase"/>
		/// </summary>
		public StandardFilterSubscriptionStateService(IFilterManagerStateService filterManagerStateService) : base(filterManagerStateService)
		{
		}

		/// <summary>
		/// <see cref="FilterSubscription.Type"/>
		/// </summary>
		protected override FilterSubscriptionType SubscriptionType => FilterSubscriptionType.Standard;
	}
}
