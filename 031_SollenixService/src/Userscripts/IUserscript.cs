using System.Collections.Generic;
using SolleNix.Utils.Common;

namespace Sollenix.Service.Userscripts
{
    /// <summary>
    /// Userscript interface 
    /// </summary>
    public interface IUserscript
    {
        /// <summary>
        /// File name or url of script (file name is contained if it's local, url in other cases)
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Userscript body
        /// </summary>
        string Content { get; }

        /// <summary>
        /// Defines what pages should contain script
        /// </summary>
        List<Wildcard> Include { get; }

        /// <summary>
        /// Defines what pages should not contain script
        /// </summary>
        List<Wildcard> Exclude { get; }

        /// <summary>
        /// A list of urls used to match against the location of the web page to determine whether or not this script should be executed or not. 
        /// </summary>
        List<Wildcard> Match { get; }

        /// <summary>
        /// Required API functions. As files are enough for our implementation these values will be ignored in the future (in core too)
        /// </summary>
        List<string> Grant { get; }

        /// <summary>
        /// Content-Security-Policy. Permitted domains to connect to sollenix userscripts api via XMLHttpRequest API
        /// </summary>
        List<string> Connect { get; set; }

        /// <summary>
        /// Script dependencies. As implementation of this interface downloads all dependencies in constructor, we should have access to them to be able to serialize them
        /// </summary>
        List<string> Requires { get; set; }
    }
}
