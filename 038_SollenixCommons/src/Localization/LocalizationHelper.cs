namespace Sollenix.Commons.Localization
{
    using System;
    using System.Collections.Generic;

    using SolleNix.Utils.Base.Logging;

    using Sollenix.Commons.Model.AdBlocker;

    /// <summary>
    /// Class for work with filters localization
    /// </summary>
    public class LocalizationHelper
    {
        /// <summary>
        /// Names for standart filters (Ads, Tracking etc.) be registered dynamically
        /// Dictionary builds during <see cref="ICacheLoader"/>
        /// </summary>
        private static readonly Dictionary<int, string> adblockerFilterIdFilterNameDictionary =
            new Dictionary<int, string>();

        /// <summary>
        /// Names for dns filters be registered dynamically
        /// Dictionary builds during <see cref="ICacheLoader"/>
        /// </summary>
        private static readonly Dictionary<int, string> dnsFilterIdFilterNameDictionary =
            new Dictionary<int, string>();

        /// <summary>
        /// Gets target dictionary during <see cref="FilterSubscriptionType"/>>
        /// </summary>
        /// <param name="type">Filter type</param>
        /// <returns>Dictionary of filter names for the given filter type</returns>
        public static Dictionary<int, string> GetTargetDictionary(FilterSubscriptionType type)
        {
            // Any type other than Dns falls through to the ad-blocker dictionary, so a new filter
            // type would share the standard filter names.
            var dictionary = type == FilterSubscriptionType.Dns ? dnsFilterIdFilterNameDictionary : adblockerFilterIdFilterNameDictionary;

            return dictionary;
        }

        /// <summary>
        /// Registers filter's name and id
        /// </summary>
        /// <param name="filterId">Filter identifier</param>
        /// <param name="name">Filter name</param>
        /// <param name="type">Filter type</param>
        public static void RegisterFilter(int filterId, string name, FilterSubscriptionType type)
        {
            try
            {
                var dictionary = GetTargetDictionary(type);

                // The indexer overwrites an existing name, so registering a duplicate id replaces
                // the name instead of throwing.
                dictionary[filterId] = name;
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so callers never see a registration error.
                Logger.Error("LocalizationHelper.RegisterFilter(filterId: {0}, name: {1}) error: {2}", filterId, name, e);
            }
        }

        /// <summary>
        /// Unregisters filter's name and id
        /// </summary>
        /// <param name="filterId">Filter identifier</param>
        /// <param name="type">Filter type</param>
        public static void UnregisterFilter(int filterId, FilterSubscriptionType type)
        {
            try
            {
                var dictionary = GetTargetDictionary(type);

                // Removing an id that is not registered is a silent no-op.
                if (!dictionary.ContainsKey(filterId))
                {
                    return;
                }

                dictionary.Remove(filterId);
            }
            catch (Exception e)
            {
                Logger.Error("LocalizationHelper.UnregisterFilter(filterId: {0}) error: {1}", filterId, e);
            }
        }

        /// <summary>
        /// Gets filter's name by filter id
        /// </summary>
        /// <param name="filterId">Filter identifier</param>
        /// <param name="type">Filter type</param>
        /// <returns>Filter name</returns>
        public static string GetFilterNameByFilterId(int filterId, FilterSubscriptionType type)
        {
            var dictionary = GetTargetDictionary(type);

            string name;
            // Both dictionaries are static and shared by every caller, and the shown code takes no
            // lock around them.
            if (dictionary.TryGetValue(filterId, out name))
            {
                return name;
            }        

            // this line guarantees that all filters will have name
            // in case of exception we get name in format FilterNames.Resources_... and send it in filters metadata
            Logger.Error("LocalizationHelper.GetFilterTransKeyByFilterId error: filter with filterId {0} does not exist", filterId);
            // An unknown id still yields a name, built from the id. For example, id 42 becomes
            // "FilterNames.Resources_42", so filter metadata never carries a missing name.
            return string.Format(@"FilterNames.Resources_{0}", filterId);
        }
    }
}
