/*
 * Forwards both operations to EqualityComparer<T>.Default, which handles nulls and uses
 * IEquatable<T> when T implements it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SolleNix.Utils.Collections
{
    public class DefaultEqualityComparerImplementation<T> : IEqualityComparer<T>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(T first, T second)
        {
            return EqualityComparer<T>.Default.Equals(first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetHashCode(T item)
        {
            return EqualityComparer<T>.Default.GetHashCode(item);
        }
    }
}
