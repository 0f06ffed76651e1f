/*
 * Supplies value comparers for the anti-DPI and clicked-links interception configurations. Each
 * compares every listed field in EqualsInner and folds the same fields into a hash by repeated
 * multiply-by-397 and XOR.
 */
namespace Sollenix.CoreApi.ProcessNetwork
{
    using SolleNix.Utils.ClassComparison;
    using SolleNix.Utils.HashUtils;

    using Sollenix.Core.Api.ProxyServer.Configs;

    [SupportedVersionHash(1074621410)]
    internal class AntiDpiConfigurationComparer : AdapterEqualityComparerBase<AntiDpiConfiguration>
    {
        protected override bool EqualsInner(AntiDpiConfiguration first, AntiDpiConfiguration second)
        {
            // Fields are compared one at a time with &&; any single mismatch makes the
            // configurations unequal.
            return first.Enabled == second.Enabled
                   && first.ClientHelloSplitFragmentSize == second.ClientHelloSplitFragmentSize
                   && first.HttpSpaceJuggling == second.HttpSpaceJuggling
                   && first.HttpSplitFragmentSize == second.HttpSplitFragmentSize
                   && first.SplitDelayMs == second.SplitDelayMs
                   && first.ClientHelloSplitStrategy == second.ClientHelloSplitStrategy
                   && first.IncreaseFirstPacketSize == second.IncreaseFirstPacketSize;
        }

        /// <summary>
        /// The fold starts from Enabled and adds one field per step. There is no unchecked block,
        /// so whether the multiplications wrap on overflow follows the project's overflow-checking
        /// setting.
        /// </summary>
        public override int GetHashCode(AntiDpiConfiguration obj)
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            return
                (((((
                        obj.Enabled.GetHashCode() * 397
                        ^ obj.ClientHelloSplitFragmentSize.GetHashCode()) * 397
                        ^ obj.HttpSpaceJuggling.GetHashCode()) * 397
                        ^ obj.HttpSplitFragmentSize.GetHashCode()) * 397
                        ^ obj.SplitDelayMs.GetHashCode()) * 397
                        ^ obj.ClientHelloSplitStrategy.GetHashCode()) * 397
                        ^ obj.IncreaseFirstPacketSize.GetHashCode();
            // ReSharper restore NonReadonlyMemberInGetHashCode
        }
    }

    [SupportedVersionHash(-2043010703)]
    internal class ClickedLinksInterceptionComparer : AdapterEqualityComparerBase<ClickedLinksInterceptionConfiguration>
    {
        protected override bool EqualsInner(ClickedLinksInterceptionConfiguration first, ClickedLinksInterceptionConfiguration second)
        {
            // Both flags must match for the configurations to be equal.
            return first.SubscriptionEnabled == second.SubscriptionEnabled
                   && first.UserscriptEnabled == second.UserscriptEnabled;
        }

        /// <summary>
        /// A bool hashes to 1 for true and 0 for false. Subscription on and userscript off gives 1
        /// * 397 ^ 0 = 397, while both on gives 397 ^ 1 = 396.
        /// </summary>
        public override int GetHashCode(ClickedLinksInterceptionConfiguration obj)
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            return obj.SubscriptionEnabled.GetHashCode() * 397
                   ^ obj.UserscriptEnabled.GetHashCode();
            // ReSharper restore NonReadonlyMemberInGetHashCode
        }
    }
}
