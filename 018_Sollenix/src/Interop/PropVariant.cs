/*
 * Wraps a native property-value record whose type tag sits at offset 0 and whose value fields
 * overlap at offset 8. Each setter first releases any prior contents through ole32's
 * PropVariantClear, then writes tag and value; Dispose clears the same way.
 */
using System;
using System.Runtime.InteropServices;
namespace Interop
{
    [StructLayout(LayoutKind.Explicit)]
    internal class PropVariant : IDisposable
    {
        [FieldOffset(0)]
        private ushort varType;
        /// <summary>
        /// All value fields share offset 8, so writing one overwrites the others.
        /// </summary>
        [FieldOffset(8)]
        private IntPtr pointerValue;
        [FieldOffset(8)]
        private byte byteValue;
        [FieldOffset(8)]
        private long longValue;
        [FieldOffset(8)]
        private short shortValue;

        public VarEnum GetVarType()
        {
            return (VarEnum)varType;
        }

        public string GetString()
        {
            // Any other tag yields null rather than reading the overlapped bytes as a pointer.
            if (varType == (ushort)VarEnum.VT_LPWSTR)
            {
                return Marshal.PtrToStringUni(pointerValue);
            }
            return null;
        }

        public void SetBool(bool value)
        {
            Clear();
            varType = (ushort)VarEnum.VT_BOOL;
            // VT_BOOL stores true as -1 (all bits set) and false as 0.
            shortValue = (short)(!value ? 0 : -1);
        }

        public void SetString(string value)
        {
            Clear();
            varType = (ushort)VarEnum.VT_LPWSTR;
            // Allocated with CoTaskMem so that PropVariantClear can free it.
            pointerValue = Marshal.StringToCoTaskMemUni(value);
        }

        public void Clear()
        {
            NativeMethods.PropVariantClear(this);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            Clear();
        }

        private static class NativeMethods
        {
            [DllImport("ole32.dll", EntryPoint = "PropVariantClear")]
            internal static extern int PropVariantClear(PropVariant propVariant);
        }
    }
}
