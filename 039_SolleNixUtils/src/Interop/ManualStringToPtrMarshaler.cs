namespace SolleNix.Utils.Interop
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// This class must be used to marshal_as UnmanagedType.CustomMarshaler.
    /// Examples are in tests.
    /// Use [ManualMarshalStringToPtr] attribute for marshaling manually.
    /// </summary>
    public class ManualStringToPtrMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Current marshaler instance.
        /// </summary>
        private static readonly ManualStringToPtrMarshaler Instance = new ManualStringToPtrMarshaler();

        /// <inheritdoc />
        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            // Only reads the buffer; the native memory stays allocated here and is released by
            // CleanUpNativeData or FreePointer.
            var managedStr = ConvertToManaged(pNativeData);
            return managedStr;
        }

        /// <inheritdoc />
        public IntPtr MarshalManagedToNative(object managedObj)
        {
            // A null string gives IntPtr.Zero, and any non-string object throws on the cast. The
            // buffer comes from the COM task allocator, so it must be freed with FreeCoTaskMem.
            var nativeStr = Marshal.StringToCoTaskMemUni((string)managedObj);
            return nativeStr;
        }

        /// <inheritdoc />
        public void CleanUpNativeData(IntPtr pNativeData)
        {
            /* If marshalling to the unmanaged space, this method releases the unmanaged memory that
             * was not destroyed by native code. 
             * If marshalling to the managed space, this method performs the operation specified by the caller. */
            if (pNativeData != IntPtr.Zero)
            {
                // Pairs with the StringToCoTaskMemUni allocation; the zero check skips null
                // strings, which allocate nothing.
                Marshal.FreeCoTaskMem(pNativeData);
            }
        }

        /// <inheritdoc />
        public void CleanUpManagedData(object managedObj)
        {
            /* If marshalling to the unmanaged space, this method performs the operation specified by the caller.
             * If marshalling to the managed space, this method releases the managed memory that was
             * not destroyed by managed code. */
        }

        /// <summary>
        /// Releases memory, where not managed string was allocated.
        /// </summary>
        /// <param name="ptr">Pointer to non managed string.</param>
        internal static void FreePointer(IntPtr ptr)
        {
            if (ptr != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(ptr);
            }
        }

        /// <summary>
        /// Converts not managed string pointer, to the managed string.
        /// </summary>
        /// <param name="pStr">Pointer to not managed string.</param>
        /// <returns>Managed string.</returns>
        internal static string ConvertToManaged(IntPtr pStr)
        {
            // A null native pointer maps to a null managed string instead of being read.
            if (pStr == IntPtr.Zero)
            {
                return null;
            }

            // Reads UTF-16 up to the first null character, so the pointer must reference a
            // null-terminated Unicode string.
            return Marshal.PtrToStringUni(pStr);
        }

        /// <inheritdoc />
        public int GetNativeDataSize()
        {
            // Not a value type. So this method should not be used.
            return 0;
        }

        /// <inheritdoc />
        public static ICustomMarshaler GetInstance(string cookie)
        {
            // The COM+ runtime calls this static method at run time to do the custom marshaling. 
            return Instance;
        }
    }
}
