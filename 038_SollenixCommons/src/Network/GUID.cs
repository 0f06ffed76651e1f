/*
 * Mirrors the native GUID layout for interop, with sequential fields and Data4 marshalled as an
 * inline eight-byte array.
 */
using System.Runtime.InteropServices;

namespace Sollenix.Commons.Network
{
    [StructLayout(LayoutKind.Sequential)]
    public struct GUID
    {
        public int Data1;
        public short Data2;
        public short Data3;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Data4;
    }
}
