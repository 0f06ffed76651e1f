/*
 * Sequential-layout struct for passing device information to or from native code, with fields laid
 * out in declaration order.
 */
using System.Runtime.InteropServices;

namespace App.Interop.DeviceInfo
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct NativeDeviceInfo
    {
        public int ItemSize;

        public int ItemCount;

        public int Flags;

        public int Reserved;

        public int Version;

        public byte Marker1;

        public byte Marker2;

        public byte Marker3;

        public byte Marker4;

        public byte Marker5;

        public byte Marker6;

        public byte Marker7;

        public byte Marker8;

        /// <summary>
        /// Marshaled inline as a fixed 32-character buffer whose character width follows
        /// CharSet.Auto; longer text is cut to fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Description;
    }
}
