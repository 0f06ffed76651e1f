/*
 * Plain struct holding an item's position, size and depth, plus a native context handle.
 */
using System;

namespace App.Interop.Geometry
{
    internal struct NativeRectangleData
    {
        public int ItemX;

        public int ItemY;

        public int ItemWidth;

        public int ItemHeight;

        public int ItemDepth;

        public IntPtr Context;
    }
}
