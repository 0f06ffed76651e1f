/*
 * Struct holding window edge coordinates, an owner handle, parent information and an enabled flag.
 */
using System;

namespace App.Interop.WindowEntries
{
    internal struct NativeWindowEntry
    {
        public int Left;

        public IntPtr Owner;

        public int Top;

        public int Right;

        public ParentWindowInfo ParentInfo;

        public bool IsEnabled;
    }
}
