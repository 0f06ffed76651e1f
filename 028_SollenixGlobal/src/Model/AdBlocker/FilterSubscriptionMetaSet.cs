/*
 * Groups two filter subscription snapshots, Main and Required, as serializable data members.
 */
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace Sollenix.Global.Model.AdBlocker
{
    [DataContract]
    public class FilterSubscriptionMetaSet 
    {
        [DataMember]
        public FilterSubscriptionMeta Main { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember]
        public FilterSubscriptionMeta Required { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // String concatenation writes a null member as empty text and calls each member's
            // ToString, giving e.g. "Main: 2.0 - A Required: 1.1 - B".
            return "Main: " + Main + " Required: " + Required;
        }
    }
}
