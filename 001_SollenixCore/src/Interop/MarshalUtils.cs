/*
 * Moves data between managed code and the native core's structures. The allocating helpers
 * (StringToPtr, StructureToPtr, BytesToAgBuffer, StringToAgBuffer) take memory from AllocHGlobal
 * and, when given a queue, enqueue each pointer so that one SafeFreeHGlobal(queue) call after the
 * native call frees all of them; without a queue the caller owns the pointer. Reading helpers map
 * a null pointer to null or default instead of reading it. The reflection helpers copy strings and
 * fields between native-layout structs and managed classes by member name, matched ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

// ReSharper disable InconsistentNaming

namespace SolleNix.Utils.Interop
{
    /// <summary>
    /// Marshalling helpers for the native core structures: UTF-8 strings, ag_buffer and ffstr,
    /// structures in unmanaged memory, and the attribute-driven copies between native structs and
    /// managed classes ([ManualMarshalStringToPtr] / [ManualMarshalPtrToString]).
    /// </summary>
    public static class MarshalUtils
    {
        /// <summary>Native byte buffer: pointer and length.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ag_buffer
        {
            /// <summary>
            /// Byte count, with no terminator counted; BytesToAgBuffer stores 0 for an empty array.
            /// </summary>
            public IntPtr data;
            public uint size;
        }

        /// <summary>Native string slice: pointer and byte length (not null-terminated).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ffstr
        {
            /// <summary>
            /// Length comes before the pointer here, so the declared field order must stay as it is
            /// for sequential marshalling.
            /// </summary>
            public UIntPtr len;
            public IntPtr pStr;
        }

        /// <summary>Native dynamic array: pointer, length and capacity.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FFARR
        {
            public UIntPtr len;
            public IntPtr ptr;
            public UIntPtr cap;
        }

        /// <summary>sockaddr_in.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SockAddrIn
        {
            /// <summary>
            /// Marshalled size is 2+2+4+8 = 16 bytes, with Port in network byte order as in
            /// sockaddr_in.
            /// </summary>
            public short Family;
            public ushort Port;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] Addr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] Zero;
        }

        /// <summary>sockaddr_in6.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SockAddrIn6
        {
            /// <summary>
            /// Marshalled size is 2+2+4+16+4 = 28 bytes.
            /// </summary>
            public short Family;
            public ushort Port;
            public uint FlowInfo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Addr;
            public uint ScopeId;
        }

        public static IntPtr StringToPtr(string value, Queue<IntPtr> allocated = null)
        {
            if (value == null)
            {
                return IntPtr.Zero;
            }

            // Example: "hé" encodes to 3 UTF-8 bytes, so 4 bytes are allocated and the last one is
            // the null terminator written below.
            var bytes = Encoding.UTF8.GetBytes(value);
            var ptr = Marshal.AllocHGlobal(bytes.Length + 1);
            Marshal.Copy(bytes, 0, ptr, bytes.Length);
            Marshal.WriteByte(ptr, bytes.Length, 0);
            allocated?.Enqueue(ptr);
            return ptr;
        }

        public static string PtrToString(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                return null;
            }

            var length = 0;
            // Scans to the first zero byte, so the pointer must reference a null-terminated
            // string.
            while (Marshal.ReadByte(ptr, length) != 0)
            {
                length++;
            }

            return PtrToString(ptr, length);
        }

        private static string PtrToString(IntPtr ptr, int length)
        {
            var bytes = new byte[length];
            Marshal.Copy(ptr, bytes, 0, length);
            return Encoding.UTF8.GetString(bytes);
        }

        public static string FfstrToString(ffstr str)
        {
            // The length field is the byte count, so the text ends there even with no terminator;
            // a null pointer gives null, not an empty string.
            return str.pStr == IntPtr.Zero ? null : PtrToString(str.pStr, (int)str.len.ToUInt32());
        }

        public static IntPtr StructureToPtr<T>(T structure, Queue<IntPtr> allocated = null)
        {
            var ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
            // fDeleteOld is false because the memory is fresh from AllocHGlobal and holds no old
            // structure to release.
            Marshal.StructureToPtr(structure, ptr, false);
            allocated?.Enqueue(ptr);
            return ptr;
        }

        public static T PtrToStructure<T>(IntPtr ptr)
        {
            // A null pointer gives default(T): null for classes, an all-default value for structs.
            return ptr == IntPtr.Zero ? default(T) : (T)Marshal.PtrToStructure(ptr, typeof(T));
        }

        public static byte[] StructureToBytes<T>(T structure)
        {
            // The temporary copy is freed in the finally block whether or not the byte copy
            // succeeds.
            var ptr = StructureToPtr(structure);
            try
            {
                var bytes = new byte[Marshal.SizeOf(typeof(T))];
                Marshal.Copy(ptr, bytes, 0, bytes.Length);
                return bytes;
            }
            finally
            {
                SafeFreeHGlobal(ptr);
            }
        }

        public static ag_buffer BytesToAgBuffer(byte[] bytes, Queue<IntPtr> allocated = null)
        {
            if (bytes == null)
            {
                return new ag_buffer();
            }

            // At least one byte is allocated, so an empty array still yields a non-null data
            // pointer with size 0, while a null array yields a buffer whose pointer is null.
            var ptr = Marshal.AllocHGlobal(Math.Max(bytes.Length, 1));
            Marshal.Copy(bytes, 0, ptr, bytes.Length);
            allocated?.Enqueue(ptr);
            return new ag_buffer { data = ptr, size = (uint)bytes.Length };
        }

        public static ag_buffer StringToAgBuffer(string value, Queue<IntPtr> allocated = null)
        {
            return BytesToAgBuffer(value == null ? null : Encoding.UTF8.GetBytes(value), allocated);
        }

        public static byte[] AgBufferToBytes(ag_buffer buffer)
        {
            // A null data pointer gives an empty array whatever size says.
            var bytes = new byte[buffer.data == IntPtr.Zero ? 0 : buffer.size];
            if (bytes.Length > 0)
            {
                Marshal.Copy(buffer.data, bytes, 0, bytes.Length);
            }

            return bytes;
        }

        public static byte[] AgBufferPtrToBytes(IntPtr bufferPtr)
        {
            // A null buffer pointer gives null, which callers can tell apart from an empty buffer.
            return bufferPtr == IntPtr.Zero ? null : AgBufferToBytes(PtrToStructure<ag_buffer>(bufferPtr));
        }

        public static string AgBufferPtrToString(IntPtr bufferPtr)
        {
            var bytes = AgBufferPtrToBytes(bufferPtr);
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        public static int ReadInt(IntPtr ptr)
        {
            return Marshal.ReadInt32(ptr);
        }

        public static IntPtr SafeReadIntPtr(IntPtr ptr)
        {
            return ptr == IntPtr.Zero ? IntPtr.Zero : Marshal.ReadIntPtr(ptr);
        }

        public static List<IntPtr> PtrPtrToPtrList(IntPtr ptrPtr, int count)
        {
            var list = new List<IntPtr>();
            // A null list pointer gives an empty list; slot i is read at byte offset i *
            // IntPtr.Size, e.g. 16 for i = 2 in a 64-bit process.
            for (var i = 0; ptrPtr != IntPtr.Zero && i < count; i++)
            {
                list.Add(Marshal.ReadIntPtr(ptrPtr, i * IntPtr.Size));
            }

            return list;
        }

        public static int NetworkToHostOrder(int value)
        {
            // Reverses the byte order on little-endian machines and returns the value unchanged on
            // big-endian ones.
            return System.Net.IPAddress.NetworkToHostOrder(value);
        }

        public static void SafeFreeHGlobal(IntPtr ptr)
        {
            if (ptr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        public static void SafeFreeHGlobal(ag_buffer buffer)
        {
            SafeFreeHGlobal(buffer.data);
        }

        public static void SafeFreeHGlobal(IEnumerable<IntPtr> pointers)
        {
            if (pointers == null)
            {
                return;
            }

            // A queue is drained, so it ends empty and can be reused without its pointers being
            // freed a second time; other sequences are only enumerated.
            var queue = pointers as Queue<IntPtr>;
            if (queue == null)
            {
                foreach (var ptr in pointers)
                {
                    SafeFreeHGlobal(ptr);
                }

                return;
            }

            while (queue.Count > 0)
            {
                SafeFreeHGlobal(queue.Dequeue());
            }
        }

        /// <summary>
        /// Every [ManualMarshalStringToPtr] property of <paramref name="source"/> is written as a
        /// UTF-8 pointer into the IntPtr field of the same name in <paramref name="target"/>.
        /// </summary>
        public static void AllStringsToPtrs<TSource, TTarget>(TSource source, ref TTarget target, Queue<IntPtr> allocated)
        {
            // The target is boxed so that FieldInfo.SetValue changes one shared copy when TTarget
            // is a struct; that copy is then written back through ref.
            object boxed = target;
            foreach (var property in Members(typeof(TSource)).OfType<PropertyInfo>()
                         .Where(p => p.IsDefined(typeof(ManualMarshalStringToPtrAttribute), true)))
            {
                // Target fields are matched by the property's name, ignoring case; a property with
                // no matching field is skipped.
                var field = typeof(TTarget).GetField(property.Name, Flags);
                // Each new pointer goes into the queue, so the caller frees them all with
                // SafeFreeHGlobal after the native call.
                field?.SetValue(boxed, StringToPtr((string)property.GetValue(source), allocated));
            }

            target = (TTarget)boxed;
        }

        /// <summary>
        /// Every [ManualMarshalPtrToString] field of <paramref name="source"/> is read as a UTF-8
        /// string into the property of the same name in <paramref name="target"/>.
        /// </summary>
        public static void AllPtrsToStrings<TSource>(TSource source, object target)
        {
            foreach (var field in typeof(TSource).GetFields(Flags)
                         .Where(f => f.IsDefined(typeof(ManualMarshalPtrToStringAttribute), true)))
            {
                var property = target.GetType().GetProperty(field.Name, Flags);
                // A null pointer field sets the property to null.
                property?.SetValue(target, PtrToString((IntPtr)field.GetValue(source)));
            }
        }

        /// <summary>
        /// Copies the fields of <paramref name="source"/> into the writable properties of the same
        /// name and an assignable type in <paramref name="target"/>.
        /// </summary>
        public static void CopyFieldsToProperties<TSource>(TSource source, object target)
        {
            foreach (var field in typeof(TSource).GetFields(Flags))
            {
                var property = target.GetType().GetProperty(field.Name, Flags);
                // Fields with no same-named writable property, or whose type does not fit it, are
                // skipped without error.
                if (property != null && property.CanWrite && property.PropertyType.IsAssignableFrom(field.FieldType))
                {
                    property.SetValue(target, field.GetValue(source));
                }
            }
        }

        /// <summary>
        /// IgnoreCase lets a native field such as "name" match a managed property "Name"; NonPublic
        /// widens the search to private members.
        /// </summary>
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;

        private static IEnumerable<MemberInfo> Members(Type type)
        {
            return type.GetMembers(Flags);
        }
    }
}
