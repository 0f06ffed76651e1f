/*
 * Holds a file path in unmanaged task memory inside a sequentially laid out record. The record's
 * first field is its own native size, followed by the path pointer and two pointer fields left at
 * zero. The constructor allocates the path and ReleaseHandle frees it, so each instance must be
 * released once native use of it is over.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Native.Interop
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class NativeStringBuffer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NativeStringBuffer(string filePath)
        {
            // The size comes from this class's marshaled layout, so adding or reordering fields
            // changes the value.
            this.structSize = (uint)NativeStringBuffer.GetNativeSize(typeof(NativeStringBuffer));
            this.filePathPointer = NativeStringBuffer.AllocateString(filePath);
            this.fileHandle = IntPtr.Zero;
            this.knownSubject = IntPtr.Zero;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReleaseHandle()
        {
            // Zero marks a buffer that is already freed, so a second call returns without freeing
            // twice.
            if (this.filePathPointer == IntPtr.Zero)
            {
                return;
            }
            NativeStringBuffer.FreeString(this.filePathPointer);
            this.filePathPointer = IntPtr.Zero;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetNativeSize(Type o)
        {
            return Marshal.SizeOf(o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IntPtr AllocateString(object o)
        {
            return Marshal.StringToCoTaskMemAuto((string)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FreeString(IntPtr o)
        {
            Marshal.FreeCoTaskMem(o);
        }

        [MarshalAs(UnmanagedType.U4)]
        private uint structSize;

        private IntPtr filePathPointer;

        private IntPtr fileHandle;

        private IntPtr knownSubject;
    }
}
