/*
 * Plain struct that groups a header, a body, a native-sized handle and integer flags in
 * declaration order.
 */
namespace NativeRecords
{
    using System;

    /// <summary>
    /// Some Win32 Structures
    /// </summary>
    internal struct NativeRecord
    {
        public voPKYlsoOUS7KdJfCxu.ToastHeader Header;

        public eo2prQsmcU5UdhJd7VW.ToastBody Body;

        public nint Handle;

        public int Flags;
    }
}
