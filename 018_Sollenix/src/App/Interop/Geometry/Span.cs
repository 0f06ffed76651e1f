/*
 * Plain pair of pointer-sized values marking a start and an end.
 */
namespace App.Interop.Geometry
{
    using System;

    internal struct Span
    {
        public IntPtr Start;
        public IntPtr End;
    }
}
