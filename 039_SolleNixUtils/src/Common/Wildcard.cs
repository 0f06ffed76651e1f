/*
 * A Regex built from a wildcard pattern, with '*' matching any run and '?' matching one character.
 * The pattern has no anchors, so it matches anywhere in the input.
 */
using System;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

namespace SolleNix.Utils.Common
{
    public class Wildcard : Regex
    {
        private string _shortcut;

        public Wildcard(string pattern) : this(pattern, RegexOptions.None)
        {
        }

        public Wildcard(string pattern, RegexOptions options) : base(WildcardToRegex(pattern), options)
        {
            _shortcut = WildcardToRegex(pattern);
        }

        public string Shortcut
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _shortcut;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _shortcut = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string WildcardToRegex(string pattern)
        {
            // "*.txt" becomes ".*\.txt", and unlike StringUtils.WildcardToRegex no ^ or $ is
            // added.
            return Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsMatchWildcard(string input)
        {
            // Resolves to the static Regex.IsMatch with Shortcut as the pattern, so it follows any
            // reassigned Shortcut and ignores the constructor's options.
            return IsMatch(input, _shortcut);
        }
    }
}
