/*
 * Groups a kind, an owner, a native handle and a count in one struct.
 */
namespace App.Interop.HandleInfo
{
    using System;

    internal struct HandleInfo2
    {
        public NativeKind Kind;
        public OwnerRef Owner;
        public IntPtr Handle;
        public int Count;
    }
}
