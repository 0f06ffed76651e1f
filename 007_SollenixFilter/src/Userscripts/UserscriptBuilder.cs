/*
 * Assembles a userscript through chained setters that each return the same builder, then Build
 * checks that a name and API settings are present and creates a Userscript whose Content is
 * rendered by the UserscriptFormat template. URL patterns are converted to Wildcard lists when
 * they are set, while grants, requires and resources are kept as given. The Set methods for
 * grants, requires and resources keep the caller's collection instead of copying it.
 */
namespace Sollenix.Filter.Userscripts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Sollenix.Commons.Utils;
    using Sollenix.Filter.Api;
    using Sollenix.Filter.Properties;
    using Sollenix.Filter.Rules;

    public class UserscriptBuilder
    {
        private string m_Name;

        /// <summary>
        /// Stays 0, a value with no DocumentLocation flag set, unless SetRunAt is called; Build
        /// does not check it.
        /// </summary>
        private DocumentLocation m_RunAt;

        /// <summary>
        /// Starts empty, so a built script gets an empty list when the matching setter is never
        /// called or is given null.
        /// </summary>
        private List<Wildcard> m_Include = new List<Wildcard>();

        private List<Wildcard> m_Exclude = new List<Wildcard>();

        private List<Wildcard> m_Match = new List<Wildcard>();

        private List<string> m_Requires = new List<string>();

        private UserscriptApiSettings m_ApiSettings;

        private List<string> m_Grant = new List<string>();

        /// <summary>
        /// Keyed by resource name, so AddResource with an existing name overwrites the earlier
        /// content.
        /// </summary>
        private Dictionary<string, string> m_Resources = new Dictionary<string, string>();

        private string m_Content;
        

        public static UserscriptBuilder NewBuilder()
        {
            return new UserscriptBuilder();
        }

        /// <summary>
        /// Private so that instances come only from NewBuilder.
        /// </summary>
        private UserscriptBuilder()
        {
        }

        /// <summary>
        /// Only the name and the API settings are validated, and a whitespace-only name counts as
        /// empty. Content is rendered again on each call, so a second Build returns a new script
        /// from the builder's current state.
        /// </summary>
        public IUserscript Build()
        {
            if (string.IsNullOrWhiteSpace(m_Name))
            {
                throw new ArgumentException("Name cannot be empty");
            }

            if (m_ApiSettings == null)
            {
                throw new ArgumentException("ApiSettings must be set");
            }

            var script = new Userscript
                             {
                                 Name = m_Name, 
                                 RunAt = m_RunAt,
                                 Include = m_Include,
                                 Exclude = m_Exclude,
                                 Match = m_Match,
                                 Grant = m_Grant,
                                 Content = BuildContent(),                                 
                             };

            return script;
        }

        private string BuildContent()
        {
            // The builder adds the bundled api_min resource and BrowserApi's left and right tokens
            // to the user's settings, resources, requires and content.
            var formatter = new UserscriptFormat
            {
                ApiSettings = m_ApiSettings,
                ApiJs = Resources.api_min,
                Resources = m_Resources,
                Requires = m_Requires,
                Content = m_Content,
                LeftToken = BrowserApi.LEFT_TOKEN,
                RightToken = BrowserApi.RIGHT_TOKEN
            };

            return formatter.TransformText();
        }
        
        public UserscriptBuilder SetName(string name)
        {
            m_Name = name;
            return this;
        }

        public UserscriptBuilder SetRunAt(DocumentLocation runAt)
        {
            m_RunAt = runAt;
            return this;
        }

        public UserscriptBuilder SetUserscriptApiSettings(UserscriptApiSettings apiSettings)
        {
            m_ApiSettings = apiSettings;
            return this;
        }

        public UserscriptBuilder AddGrant(string grant)
        {
            m_Grant.Add(grant);
            return this;
        }

        /// <summary>
        /// Stores the caller's list itself, so later AddGrant calls change that list; null is
        /// stored as given, unlike SetInclude.
        /// </summary>
        public UserscriptBuilder SetGrant(List<string> grant)
        {
            m_Grant = grant;
            return this;
        }

        public UserscriptBuilder SetInclude(List<string> include)
        {
            // Null leaves the current patterns in place; otherwise the whole list is replaced
            // rather than appended to.
            if (include != null)
            {
                m_Include = ParseWildcards(include);
            }

            return this;
        }

        public UserscriptBuilder SetExclude(List<string> exclude)
        {
            if (exclude != null)
            {
                m_Exclude = ParseWildcards(exclude);
            }

            return this;
        }     

        public UserscriptBuilder SetMatch(List<string> match)
        {
            if (match != null)
            {
                m_Match = ParseWildcards(match);
            }

            return this;
        }

        public UserscriptBuilder SetContent(string content)
        {
            m_Content = content;
            return this;
        }

        public UserscriptBuilder AddRequire(string require)
        {
            m_Requires.Add(require);
            return this;
        }

        /// <summary>
        /// Like SetGrant, this keeps the caller's list instance, and null is not filtered out.
        /// </summary>
        public UserscriptBuilder SetRequire(List<string> require)
        {
            m_Requires = require;
            return this;
        }

        public UserscriptBuilder AddResource(string resourceName, string resourceContent)
        {
            m_Resources[resourceName] = resourceContent;
            return this;
        }

        /// <summary>
        /// Replaces the dictionary with the caller's instance, which drops any entries added
        /// earlier through AddResource.
        /// </summary>
        public UserscriptBuilder SetResource(Dictionary<string, string> resources)
        {
            m_Resources = resources;
            return this;
        }

        private static List<Wildcard> ParseWildcards(IEnumerable<string> list)
        {
            return list.Select(PrepareWildcard).ToList();
        }

        private static Wildcard PrepareWildcard(string input)
        {
            // Each pattern passes through StringUtils.ReplaceFirst with ".tld" and ".*" before a
            // Wildcard is built from it.
            input = StringUtils.ReplaceFirst(input, ".tld", ".*");
            return new Wildcard(input);
        }
    }
}
