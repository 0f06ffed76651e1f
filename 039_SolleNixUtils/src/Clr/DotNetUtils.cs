/*
 * Abstract holder for one static helper that takes any IDisposable.
 */
using System;

namespace SolleNix.Utils.Clr
{
    public abstract class DotNetUtils
    {
        public static void DisposeQuietly(IDisposable disposable)
        {
        }
    }
}
