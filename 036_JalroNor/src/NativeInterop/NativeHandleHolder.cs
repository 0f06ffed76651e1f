/*
 * Holds a sequentially laid-out, Unicode block of handles, enum settings, a string and a pointer,
 * meant to be marshaled to native code. The constructor records the marshaled size, sets defaults,
 * adds an extended flag depending on the OS version, and copies the given structure into CoTaskMem
 * memory that the holder owns. Release frees that copy. The class has no finalizer, so Release
 * must be called once native code no longer needs the pointer, or the memory stays allocated.
 */
namespace NativeInterop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class NativeHandleHolder
    {
        #region Private fields

        private uint size;

        private IntPtr handle;

        private IntPtr secondaryHandle;

        private dfR743AFXrA1W67ygD.ProcessKind kind;

        private cuREL1vXnPsYpft2WP.ProcessMode mode;

        private hGXFLNGjAKFcgaL0Ig.PriorityLevel priority;

        private IntPtr structurePointer;

        private zL5G2ZuZKZID02lhit.ProcessOption option;

        private IntPtr reservedPointer;

        private string text;

        private Ri21EBQbGRNn0JRLsf.AttributeFlags flags;

        private RxCjkALkXnHY9YPG48.StatusCode status;

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NativeHandleHolder(HImJ8jMIyjrgLMSDuI.StructureInfo structure)
        {
            // The size is taken from the marshaled layout of a type resolved at run time, not
            // written as a fixed number.
            size = (uint)Marshal.SizeOf(Type.GetTypeFromHandle(No69RDVOKyN9pft5AN.TypeHandleSource.mUtGk6HVl5eLa(33554446)));

            handle = IntPtr.Zero;

            secondaryHandle = IntPtr.Zero;

            kind = dfR743AFXrA1W67ygD.ProcessKind.Secondary;

            priority = hGXFLNGjAKFcgaL0Ig.PriorityLevel.Normal;

            reservedPointer = IntPtr.Zero;

            flags = Ri21EBQbGRNn0JRLsf.AttributeFlags.Default;

            Version version = Environment.OSVersion.Version;
            // Extended is added above version 6.1, or at exactly 6.1 when a service pack string is
            // present. For example, 6.1 with an empty service pack keeps Default only, while 10.0
            // gets Extended.
            if (version.Major > 6
                || (version.Major == 6 && version.Minor > 1)
                || (version.Major == 6 && version.Minor == 1 && !string.IsNullOrEmpty(Environment.OSVersion.ServicePack)))
            {
                flags |= Ri21EBQbGRNn0JRLsf.AttributeFlags.Extended;
            }

            // The buffer is sized from a second resolved type. StructureToPtr then uses false
            // because freshly allocated memory holds no earlier structure to clean up.
            structurePointer = Marshal.AllocCoTaskMem(Marshal.SizeOf(Type.GetTypeFromHandle(No69RDVOKyN9pft5AN.TypeHandleSource.mUtGk6HVl5eLa(33554445))));

            Marshal.StructureToPtr(structure, structurePointer, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Release()
        {
            if (structurePointer != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(structurePointer);
            }

            // Resetting to Zero lets a second Release call skip the free instead of freeing the
            // same block twice.
            structurePointer = IntPtr.Zero;
        }
    }
}
