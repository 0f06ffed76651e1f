/*
 * Two flag enums stored as short select which records are shown, one by party and one by record
 * kind.
 */
using System;

namespace Sollenix.UI.Model
{
    [Flags]
    public enum AssociatedShownPartyType : short
    {
        None = 0,
        FirstParty = 1 << 0,
        ThirdParty = 1 << 1,
        /// <summary>
        /// AllParty is its own bit (4), not the union of FirstParty and ThirdParty.
        /// </summary>
        AllParty = 1 << 2,
    }

    [Flags]
    public enum AssociatedShownType : short
    {
        None = 0,
        Blocked = 1 << 0,
        Modified = 1 << 1,
        Regular = 1 << 2,
        Whitelisted = 1 << 3,
        ModifiedMeta = 1 << 4,
        UserRules = 1 << 5,
        All = Blocked | Modified | Regular | Whitelisted | ModifiedMeta | UserRules,
    }
}
