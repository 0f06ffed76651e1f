/*
 * Window notification kinds as bit flags; for example, Update | Trial is 4 + 16 = 20.
 */
using System;

namespace Sollenix.Commons.Model.Enums
{
    [Flags]
    public enum WindowNotificationType
    {
        None = 0,
        Https = 1 << 0,
        Assistant = 1 << 1,
        Update = 1 << 2,
        OldOsUpdateWarning = 1 << 3,
        Trial = 1 << 4
    }
}
