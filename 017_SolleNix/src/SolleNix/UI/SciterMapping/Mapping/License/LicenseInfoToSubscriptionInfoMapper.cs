/*
 * Translates between the service's nullable subscription status and next bill date on one side and
 * the Sciter SubscriptionInfo on the other. Status values pass through BidirectionalMappingHelper
 * in both directions, and NotPurchased covers a missing status. On the way out, null becomes
 * NotPurchased. On the way in, NotPurchased is never written back.
 */
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.License;
using Sollenix.Global.Model.License;
using Sollenix.UI.Sciter;

namespace Sollenix.UI.SciterMapping.Mapping.License
{
    [SupportedVersionHash(93270451)]
    [CreatesMappingFor(typeof(SubscriptionInfo))]
    public class LicenseInfoToSubscriptionInfoMapper : MapperBase<Global.Model.License.LicenseInfo, SubscriptionInfo>
    {
        protected override void MapInternal(Global.Model.License.LicenseInfo source, SubscriptionInfo target)
        {
            // The null-conditional call keeps a null NextBillDate null. The date is written before
            // the status check, so it is set on both branches.
            target.NextBillDate = source.NextBillDate?.ToSciter();

            // A missing status is logged and shown as NotPurchased instead of failing the
            // conversion.
            if (source.SubscriptionStatus == null)
            {
                Logger.Warn("SubscriptionStatus can not be 'null' if source license type is 'Subscription'");
                target.SubscriptionState = SolleNix.Sciter.Types.SubscriptionState.NotPurchased;
                return;
            }
            // Non-null statuses go through the shared helper, and the reverse direction reuses it
            // with the type arguments swapped.
            target.SubscriptionState = BidirectionalMappingHelper.Convert<SubscriptionStatus, SubscriptionState>(source.SubscriptionStatus.Value);
        }

        protected override void MapInternal(SubscriptionInfo source, Global.Model.License.LicenseInfo target)
        {
            target.NextBillDate = source.NextBillDate.FromSciter();
            // NotPurchased has no service counterpart, so SubscriptionStatus is left unchanged;
            // the bill date above is still written.
            if (source.SubscriptionState == SolleNix.Sciter.Types.SubscriptionState.NotPurchased)
            {
                Logger.Warn("SubscriptionStateStatus can not be 'NotPurchased' if source is not 'null'");
                return;
            }
            target.SubscriptionStatus = BidirectionalMappingHelper.Convert<SubscriptionState, SubscriptionStatus>(source.SubscriptionState);
        }
    }
}
