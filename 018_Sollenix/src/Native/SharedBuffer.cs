/*
 * Native-layout record, 4-byte packed: a pointer, then a UTF-16 string pointer.
 */
using System;
using System.Runtime.InteropServices;
namespace Native
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal class SharedBuffer
    {
        private IntPtr pointer;
        [MarshalAs(UnmanagedType.LPWStr)]
        private string text;
    }
}
