/*
 * Builds the filter-side userscript from stored metadata. CreateUserscript copies name, content,
 * connect and grant values across as they are, converts the match, include and exclude pattern
 * lists into Wildcard lists through GetWildcards, and gathers the content of each required item
 * into Requires.
 */
namespace Sollenix.Service.Userscripts
{
    using System.Collections.Generic;
    using System.Linq;

    using Sollenix.Commons.Utils;
    using Sollenix.Filter.Userscripts;
    using Sollenix.Global.Model.Userscripts;

    /// <summary>
    /// Userscripts helper class
    /// </summary>
    public static class UserscriptHelper
    {
        #region Public methods

        /// <summary>
        /// Creates userscript instance
        /// </summary>
        /// <param name="userscriptInfo">Userscript item</param>
        /// <param name="apiSettings">Userscript API settings</param>
        /// <returns>Userscript</returns>
        public static Sollenix.Filter.Userscripts.IUserscript CreateUserscript(UserscriptInfo userscriptInfo, UserscriptApiSettings apiSettings)
        {
            var us = new Sollenix.Filter.Userscripts.Userscript
                {
                    Match = GetWildcards(userscriptInfo.Meta.Match),
                    Include = GetWildcards(userscriptInfo.Meta.Include),
                    Exclude = GetWildcards(userscriptInfo.Meta.Exclude),
                    Name = userscriptInfo.Meta.Name,
                    Content = userscriptInfo.Meta.Content,
                    UserscriptApiSettings = apiSettings,
                    Connect = userscriptInfo.Meta.Connect
                };

            List<string> requiresList = new List<string>();

            // Require is enumerated without a null check, so it must be non-null, unlike the
            // pattern lists.
            foreach (UserscriptRequiresItem require in userscriptInfo.Meta.Require)
            {
                // Only the fetched content of each requirement is passed on, in declaration order.
                requiresList.Add(require.RequiresContent);
            }

            us.Requires = requiresList;

            us.Grant = userscriptInfo.Meta.Grant;

            return us;
        }

        /// <summary>
        /// Gets wildcards
        /// </summary>
        /// <param name="input">Input</param>
        /// <returns>Wildcards</returns>
        private static List<Wildcard> GetWildcards(IEnumerable<string> input)
        {
            // A missing pattern list yields an empty list, so the userscript's Match, Include and
            // Exclude are never null.
            if (input == null)
            {
                return new List<Wildcard>();
            }

            return input.Select(e =>
                {
                    e = StringUtils.ReplaceFirst(e, ".tld", ".*");
                    return new Wildcard(e);
                })
                .ToList();
        }
        #endregion
    }
}
