namespace SolleNix.Utils.Base.Network
{
    using System.Collections.Generic;

    /// <summary>
    /// SolleNix.Utils.Network.UrlUtils under the name the settings-link code imports, with the
    /// parameters that such links carry in their query or fragment.
    /// </summary>
    public abstract class UrlUtils : SolleNix.Utils.Network.UrlUtils
    {
        /// <summary>
        /// Separates the parameters in a fragment, as in a query.
        /// </summary>
        public const string FRAGMENT_SEPARATOR = "&";

        /// <summary>
        /// The decoded parameters of the query and then of the fragment ("#a=1&amp;b=2"); a
        /// fragment parameter wins over a query parameter of the same name.
        /// </summary>
        public static Dictionary<string, string> GetQueryFragmentParameters(string url)
        {
            var parameters = GetQueryParameters(url);
            int hash = url?.IndexOf('#') ?? -1;
            if (hash >= 0)
            {
                foreach (var pair in GetParametersFromPath(url.Substring(hash + 1), null))
                {
                    parameters[pair.Key] = pair.Value;
                }
            }

            return parameters;
        }

        /// <summary>
        /// One parameter of the query or fragment, or null when the link does not carry it.
        /// </summary>
        public static string GetQueryFragmentParameter(string url, string key)
        {
            return GetQueryFragmentParameters(url).TryGetValue(key, out var value) ? value : null;
        }
    }
}
