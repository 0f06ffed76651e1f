/*
 * Holds one userscript's name, source text, run position, URL patterns, grants, connect targets,
 * required resources and API settings as plain settable properties with no logic. The list
 * properties stay null until a caller assigns them.
 */
using System.Collections.Generic;
using Sollenix.Commons.Utils;

namespace Sollenix.Filter.Userscripts
{
    public class Userscript : IUserscript
    {
        public string Name { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// Where in the page the script runs.
        /// </summary>
        public DocumentLocation RunAt { get; set; }

        public List<Wildcard> Include { get; set; }

        public List<Wildcard> Exclude { get; set; }

        public List<Wildcard> Match { get; set; }

        public List<string> Grant { get; set; }

        public List<string> Connect { get; set; }

        public List<string> Requires { get; set; }

        public UserscriptApiSettings UserscriptApiSettings { get; set; }
    }
}
