/*
 * Declares a consumer for AddOrEditUserRuleRequest values that adds nothing beyond what its
 * generic base consumer provides.
 */
using SolleNix.Sciter.Types;
using Sollenix.UI.SciterMapping.SourceModelStorage;

namespace Sollenix.UI.SciterMapping.Consumers.SciterModelConsumers
{
    public class AddOrEditUserRuleRequestScConsumer : SciterModelConsumerBase<AddOrEditUserRuleRequest>
    {
    }
}
