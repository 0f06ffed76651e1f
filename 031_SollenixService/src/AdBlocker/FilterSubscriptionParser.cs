using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Rules;
using Sollenix.Commons.Model.AdBlocker;
using static Sollenix.Commons.RustConstants;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.Mappers;
using Sollenix.Service.Models.Model.AdBlocker;

namespace Sollenix.Service.AdBlocker
{
	/// <summary>
	/// Parses filter lists (from it's headers) and metadata files.
	/// </summary>
	public class FilterSubscriptionParser : IFilterSubscriptionParser
	{
		/// <summary>
		/// Filter manager Rust api state service <see cref="IFilterManagerStateService"/>
		/// </summary>
		private readonly IFilterManagerStateService _filterManagerStateService;

		/// <summary>
		/// Initializes an <see cref="IFilterSubscriptionParser"/>
		/// </summary>
		/// <param name="filterManagerStateService">Holds filters rules</param>
		public FilterSubscriptionParser(IFilterManagerStateService filterManagerStateService)
		{
			_filterManagerStateService = filterManagerStateService;
		}

		/// <summary>
		/// Gets rules for requested uri
		/// </summary>
		public List<string> GetRules(string requestUri)
		{
			// Bare local paths get the file scheme prefix, since rules are looked up by the URI
			// form.
			if (requestUri.IsLocalFile() && !requestUri.StartsWith(Sollenix.Commons.Constants.FileSchema))
			{
				requestUri = Sollenix.Commons.Constants.FileSchema + requestUri;
			}

			var subList = _filterManagerStateService.GetRulesByUri(requestUri);

			var result = subList?.Rules?.ToList();

			// Returns null or an empty list unchanged when there are no rules.
			if (result == null || result.Count == 0)
			{
				Logger.Info("FilterListManager::GetRules:: return NULL. Uri {0}", requestUri);

				return result;
			}

			return subList.Rules.ToList();
		}

		/// <summary>
		/// Checks whether the filter content (by its source address) is changed or not
		/// </summary>
		public bool IsFilterContentChanged(List<string> rulesLocal, string subscriptionPath)
		{
			try
			{
				var rulesRemote = GetRules(subscriptionPath);

				// Any exception while comparing counts as changed, so a failed check leads to an
				// update.
				return !rulesLocal.CollectionsEquals(rulesRemote);
			}
			catch (System.Exception ex)
			{
				Logger.Warn("FilterListManager::IsFilterListChanged:: Exception: {0}", ex);
			}

			return true;
		}

		#region Parsing and metadata

		private const string SubscriptionMetadataTitle = "title";

		/// <summary>
		/// Parses, fills and returns the <see cref="FilterSubscriptionMeta"/>.
		/// </summary>
		public FilterSubscriptionMeta ParseMeta(string subscriptionPath, Dictionary<string, string> subscriptionParameters = null)
		{
			var result = FilterListManagerMapper.ToFilterSubscriptionMeta(_filterManagerStateService.GetFilterListMetadata(subscriptionPath));

			if (result == null)
			{
				Logger.Warn("FilterListMetadataParser::Parse:: null returned for uri: {0}", subscriptionPath);
				return null;
			}

			// Fill missing fields
			FillMissingFields(result, subscriptionPath, subscriptionParameters);

			return result;
		}

		/// <summary>
		/// Fills missing Name, Version and LastUpdateDate 
		/// </summary>
		/// <param name="subscriptionMeta">Metadata to fill</param>
		/// <param name="fileName">File name as supposed name if filter meta name is not filled</param>
		/// <param name="subscriptionParameters">Additional subscription parameters</param>
		private static void FillMissingFields(FilterSubscriptionMeta subscriptionMeta, string fileName,
			IDictionary<string, string> subscriptionParameters)
		{
			// Name
			if (string.IsNullOrEmpty(subscriptionMeta.Name))
			{
				string titleFromParams = null;
				// When the meta has no name, a "title" parameter wins, else the path is used.
				var found = subscriptionParameters != null && subscriptionParameters.TryGetValue(SubscriptionMetadataTitle, out titleFromParams);

				subscriptionMeta.Name = found ? titleFromParams : fileName;
			}
			// Version - date
			if(string.IsNullOrEmpty(subscriptionMeta.Version))
			{
				// With no version, the current time in yyMMddHHmmss form is used, for example
				// 240101120000.
				subscriptionMeta.Version = DateTimeUtils.Now.ToString("yyMMddHHmmss");
			}

			// Last update - just set
			if(subscriptionMeta.LastUpdateTime.Equals(default(System.DateTime)))
			{
				subscriptionMeta.LastUpdateTime = DateTimeUtils.Now;
			}
		}

		public FilterSubscription ParseFromMeta(FilterSubscriptionMeta subscriptionMeta, FilterSubscriptionType type)
		{
			try
			{
				if (subscriptionMeta == null)
				{
					Logger.Info("FilterListProcessor::ParseFilterListMetadata:: metadata filterList  is null");
					return null;
				}

				// Subscriptions built from meta are always marked custom and put in the custom
				// group.
				return new FilterSubscription(subscriptionMeta, type)
				{
					GroupId = FilterListManagerConstants.CustomGroupId,
					IsCustom = true
				};
			}
			catch (System.Exception ex)
			{
				Logger.Error("FilterListProcessor::ParseFilterListMetadata:: can't parse filter list. Uri: {0}, ex: {1}", subscriptionMeta?.SubscriptionUrl, ex);
			}

			return null;
		}
		#endregion
	}
}
