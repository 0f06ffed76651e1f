/*
 * Explicit-layout struct that places two UnionMember values at fixed byte offsets, Primary at 0
 * and Secondary at 4, for native interop.
 */
namespace NativeLayouts
{
    /// <summary>
    /// Some Win32 Structures
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    internal struct NativeUnion
    {
        /// <summary>
        /// Declared byte size of this struct.
        /// </summary>
        public const uint Size = 8;

        [System.Runtime.InteropServices.FieldOffset(0)]
        public EoZ3NuPOUH08eHJG1Al.UnionMember Primary;

        [System.Runtime.InteropServices.FieldOffset(4)]
        public EoZ3NuPOUH08eHJG1Al.UnionMember Secondary;
    }
}
