/*
 * Sequential record packed to 4 bytes for native interop; IsEnabled marshals as a one-byte bool.
 */
using System.Runtime.InteropServices;

namespace Interop
{
  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  internal struct NativeRecord
  {
    public int Size;

    public nint Pointer;

    [MarshalAs(UnmanagedType.I1)]
    public bool IsEnabled;
  }
}
