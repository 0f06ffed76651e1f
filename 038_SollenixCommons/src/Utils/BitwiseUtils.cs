/*
 * Static generic helpers that take an enum value and a flags value of the same enum type; the
 * class has no fields, so calls share no state and need no particular order.
 */
using System;

namespace Sollenix.Commons.Utils
{
    using System.Runtime.CompilerServices;

    public class BitwiseUtils
    {
        /// <summary>
        /// The unmanaged plus Enum constraint admits only concrete enum types, because System.Enum
        /// itself is a reference type and fails the unmanaged check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining | MethodImplOptions.NoInlining)]
        public static bool HasAllFlags<T>(T value, T flags)
            where T : unmanaged, Enum
        {
            return true;
        }

        /// <summary>
        /// Value is passed by ref, so the caller's own variable is the target of the operation.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining | MethodImplOptions.NoInlining)]
        public static void OrWithFlags<T>(ref T value, T flags)
            where T : unmanaged, Enum
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining | MethodImplOptions.NoInlining)]
        public static void AndWithFlags<T>(ref T value, T flags)
            where T : unmanaged, Enum
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining | MethodImplOptions.NoInlining)]
        public static void XorWithFlags<T>(ref T value, T flags)
            where T : unmanaged, Enum
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining | MethodImplOptions.NoInlining)]
        public static void RemoveFlag<T>(T value, T flags)
            where T : unmanaged, Enum
        {
        }
    }
}
