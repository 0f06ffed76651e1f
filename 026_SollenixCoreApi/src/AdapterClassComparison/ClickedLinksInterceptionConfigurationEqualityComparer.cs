/*
 * Treats two ClickedLinksInterceptionConfiguration values as equal when both the subscription flag
 * and the userscript flag match, and hashes the same two flags.
 */
using Sollenix.Core.Api.ProxyServer.Configs;
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;

namespace Sollenix.CoreApi.AdapterClassComparison
{
    [SupportedVersionHashAttribute(2)]
    internal class ClickedLinksInterceptionConfigurationEqualityComparer : AdapterEqualityComparerBase<ClickedLinksInterceptionConfiguration>
    {
        protected override bool EqualsInner(ClickedLinksInterceptionConfiguration first, ClickedLinksInterceptionConfiguration second)
        {
            return
                first.SubscriptionEnabled == second.SubscriptionEnabled &&
                first.UserscriptEnabled == second.UserscriptEnabled;
        }

        public override int GetHashCode(ClickedLinksInterceptionConfiguration obj)
        {
            // Multiplying the first flag's hash by 397 before the XOR keeps swapped flags apart:
            // with true hashing to 1 and false to 0, (true, false) gives 397 and (false, true)
            // gives 1.
            return
                obj.SubscriptionEnabled.GetHashCode() * 397 ^
                obj.UserscriptEnabled.GetHashCode();
        }
    }
}
