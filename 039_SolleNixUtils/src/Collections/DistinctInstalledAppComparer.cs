/*
 * Treats two installed applications as the same when their AppName values are equal, with a hash
 * built from AppName alone to match; both arguments must be non-null.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SolleNix.Utils.Windows.Models;

namespace SolleNix.Utils.Collections
{
    public class DistinctInstalledAppComparer : IEqualityComparer<IInstalledApplication>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(IInstalledApplication x, IInstalledApplication y)
        {
            return x.AppName == y.AppName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetHashCode(IInstalledApplication obj)
        {
            return obj.AppName.GetHashCode();
        }
    }
}
