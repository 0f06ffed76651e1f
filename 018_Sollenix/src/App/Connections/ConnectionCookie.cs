/*
 * Wraps a connection cookie as a safe handle and adds static helpers that take untyped objects,
 * cast them, and then either test a SafeHandle for invalidity or unadvise a COM connection point
 * by cookie.
 */
namespace App.Connections
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using Microsoft.Win32.SafeHandles;

    internal sealed partial class ConnectionCookie : SafeHandleZeroOrMinusOneIsInvalid
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReleaseOnce()
        {
            ReleaseHandle();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsHandleInvalid(object safeHandle) => 
            ((SafeHandle) safeHandle).IsInvalid;

        /// <summary>
        /// The object is cast to IConnectionPoint, so any other type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void UnadviseConnection(object connectionPoint, int cookie)
        {
            ((IConnectionPoint) connectionPoint).Unadvise(cookie);
        }
    }
}
