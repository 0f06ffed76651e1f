/*
 * Maps wildcard path patterns to servlets for one host name. Each pattern becomes a
 * case-insensitive regex, and lookup returns the first matching servlet in dictionary enumeration
 * order, or null when none match.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sollenix.Commons.Lang;

namespace Sollenix.Http.Server
{
    public class VirtualHost
    {
        public VirtualHost(string host)
        {
            Host = host;
            Mappings = new Dictionary<Regex, HttpServlet>();
        }

        public void AddMapping(string mapping, HttpServlet servlet)
        {
            var key = GetKeyForMapping(mapping);
            Mappings.Add(key, servlet);
        }

        public void DeleteMapping(string mapping)
        {
            // Keys are compared by pattern text because a newly built Regex never equals the
            // stored instance; only the first match is removed, and the break also stops
            // enumeration right after the dictionary changes.
            var key = GetKeyForMapping(mapping).ToString();

            foreach (var map in Mappings.Keys)
            {
                if (map.ToString() != key)
                    continue;

                Mappings.Remove(map);
                break;
            }
        }

        private static Regex GetKeyForMapping(string mapping)
        {
            return new Regex(StringUtils.WildcardToRegex(mapping), RegexOptions.IgnoreCase);
        }

        public HttpServlet GetServlet(string requestPath)
        {
            return Mappings.Keys
                .Where(mapping => mapping.IsMatch(requestPath))
                .Select(mapping => Mappings[mapping])
                .FirstOrDefault();
        }

        public string Host { get; private set; }

        private Dictionary<Regex, HttpServlet> Mappings { get; set; }
    }
}
