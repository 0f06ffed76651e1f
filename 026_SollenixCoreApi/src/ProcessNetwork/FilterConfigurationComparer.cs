/*
 * Compares FilterConfiguration values by filter id, rules, trust and strict-block flags, and
 * filter name.
 */
namespace Sollenix.CoreApi.ProcessNetwork
{
    using SolleNix.Utils.ClassComparison;
    using SolleNix.Utils.HashUtils;

    using Sollenix.Core.Api.ProxyServer.Configs;

    [SupportedVersionHash(52885686)]
    internal class FilterConfigurationComparer : AdapterEqualityComparerBase<FilterConfiguration>
    {
        protected override bool EqualsInner(FilterConfiguration first, FilterConfiguration second)
        {
            // Rules and FilterName are compared with ==, so the result follows those types'
            // equality operators.
            return first.FilterId == second.FilterId
                   && first.Rules == second.Rules
                   && first.IsTrusted == second.IsTrusted
                   && first.FilterName == second.FilterName
                   && first.IsStrictBlocked == second.IsStrictBlocked;
        }

        public override int GetHashCode(FilterConfiguration obj)
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            unchecked
            {
                // The hash takes the same five fields as EqualsInner in a different order, which
                // keeps equal values hashing alike since equality doesn't depend on order. The
                // unchecked block makes overflow wrap.
                return (((
                    obj.FilterId.GetHashCode() * 397
                    ^ (obj.Rules != null ? obj.Rules.GetHashCode() : 0)) * 397
                    ^ obj.IsTrusted.GetHashCode()) * 397
                    ^ obj.IsStrictBlocked.GetHashCode()) * 397
                    ^ (obj.FilterName != null ? obj.FilterName.GetHashCode() : 0);
            }
            // ReSharper restore NonReadonlyMemberInGetHashCode
        }
    }
}
