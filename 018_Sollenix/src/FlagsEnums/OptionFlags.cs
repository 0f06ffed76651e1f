/*
 * Declares a bit-flag enumeration whose only defined value, None, is zero.
 */
namespace FlagsEnums
{
    using System;

    [Flags]
    internal enum OptionFlags
    {
        None = 0x0
    }
}
