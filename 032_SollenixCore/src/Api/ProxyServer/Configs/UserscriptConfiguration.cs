/*
 * Holds a userscript's metadata and source text, set once in the constructor and exposed read-only
 * through Meta and Source.
 */
using Sollenix.Core.Api.Userscripts;

namespace Sollenix.Core.Api.ProxyServer.Configs
{
    /// <summary>
    /// Userscript configuration data
    /// </summary>
    public class UserscriptConfiguration
    {
        private readonly UserscriptMeta _userscriptMeta;
        private readonly string _userscriptSource;

        /// <summary>
        /// Stores both arguments as given, without null checks, so Meta or Source returns null when
        /// null was passed.
        /// </summary>
        public UserscriptConfiguration(UserscriptMeta userscriptMeta, string userscriptSource)
        {
            _userscriptMeta = userscriptMeta;
            _userscriptSource = userscriptSource;
        }

        /// <summary>
        /// Gets userscript meta
        /// </summary>
        public UserscriptMeta Meta
        {
            get { return _userscriptMeta; }
        }

        /// <summary>
        /// Gets userscript source
        /// </summary>
        public string Source
        {
            get { return _userscriptSource; }
        }
    }
}
