using System;
using System.Runtime.InteropServices;

namespace SolleNix.Utils.Drawing
{
    /// <summary>
    /// Pack = 2 keeps the three ushort fields contiguous so the struct matches the 6-byte header at
    /// the start of an icon file.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct ICONDIR
    {
        public ushort idReserved;   // Reserved (must be 0)
        public ushort idType;       // Resource Type (1 for icons)
        public ushort idCount;      // How many images?
    };
}
