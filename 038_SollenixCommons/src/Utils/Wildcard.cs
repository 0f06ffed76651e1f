using System.Text.RegularExpressions;

namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// The wildcard matcher of SolleNix.Utils.Common, under the namespace the filter's rules import.
    /// </summary>
    public class Wildcard : SolleNix.Utils.Common.Wildcard
    {
        public Wildcard(string pattern) : base(pattern)
        {
        }

        public Wildcard(string pattern, RegexOptions options) : base(pattern, options)
        {
        }
    }
}
