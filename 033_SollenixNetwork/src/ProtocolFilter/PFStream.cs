/*
 * Managed wrappers over the network filter library's native protocol-filter calls. PFStream keeps
 * only the native stream handle it was built with and forwards each call to the matching exported
 * function, so any position, size or data lives on the native side; NetworkDriverUtil.LoadBytes,
 * for example, calls seek to the start before read because a read continues from wherever the
 * stream was left. PFAPI turns the library's int results into bools, treating any nonzero value as
 * success.
 */
using System;
using System.Runtime.InteropServices;

namespace Sollenix.Network.ProtocolFilter
{
    /// <summary>
    /// One data stream of a protocol-filter object (PFObject.getStream), held by the native
    /// library; the object that owns it frees it.
    /// </summary>
    public class PFStream
    {
        [DllImport("SollenixNetApi", EntryPoint = "PFStream_size", CallingConvention = CallingConvention.Cdecl)]
        private static extern ulong PFStream_size(IntPtr nativeStream);

        [DllImport("SollenixNetApi", EntryPoint = "PFStream_write", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint PFStream_write(IntPtr nativeStream, IntPtr buffer, uint length);

        [DllImport("SollenixNetApi", EntryPoint = "PFStream_read", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint PFStream_read(IntPtr nativeStream, IntPtr buffer, uint length);

        [DllImport("SollenixNetApi", EntryPoint = "PFStream_seek", CallingConvention = CallingConvention.Cdecl)]
        private static extern ulong PFStream_seek(IntPtr nativeStream, long offset, int origin);

        /// <summary>
        /// The handle is only stored: the class has no Dispose or finalizer and frees nothing.
        /// </summary>
        private readonly IntPtr m_nativeStream;

        public PFStream(IntPtr nativeStream)
        {
            m_nativeStream = nativeStream;
        }

        public ulong size()
        {
            return PFStream_size(m_nativeStream);
        }

        public uint write(IntPtr buffer, uint length)
        {
            return PFStream_write(m_nativeStream, buffer, length);
        }

        /// <summary>
        /// Returns the count the native call reports, which can be less than length; LoadBytes
        /// trims its buffer to that count.
        /// </summary>
        public uint read(IntPtr buffer, uint length)
        {
            return PFStream_read(m_nativeStream, buffer, length);
        }

        /// <summary>
        /// The .NET SeekOrigin values (Begin 0, Current 1, End 2) are passed on as the native
        /// origin code.
        /// </summary>
        public ulong seek(long offset, System.IO.SeekOrigin origin)
        {
            return PFStream_seek(m_nativeStream, offset, (int)origin);
        }
    }
}

namespace Sollenix.Network.ProtocolFilter
{
    /// <summary>
    /// Protocol-filter calls of the network filter library (SollenixNetApi) for one connection,
    /// given by its id: filters attached to it, and objects posted back after filtering.
    /// </summary>
    public static class PFAPI
    {
        [DllImport("SollenixNetApi", EntryPoint = "pf_addFilter", CallingConvention = CallingConvention.Cdecl)]
        private static extern int pf_addFilter_native(ulong id, PF_FilterType type, PF_FilterFlags flags, PF_OpTarget target, PF_FilterType typeBase);

        [DllImport("SollenixNetApi", EntryPoint = "pf_isFilterActive", CallingConvention = CallingConvention.Cdecl)]
        private static extern int pf_isFilterActive_native(ulong id, PF_FilterType type);

        [DllImport("SollenixNetApi", EntryPoint = "pf_canDisableFiltering", CallingConvention = CallingConvention.Cdecl)]
        private static extern int pf_canDisableFiltering_native(ulong id);

        [DllImport("SollenixNetApi", EntryPoint = "pf_postObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern int pf_postObject_native(ulong id, IntPtr nativeObject);

        /// <summary>
        /// Any nonzero native result becomes true, so a result of 2 or -1 also reads as success.
        /// </summary>
        public static bool pf_addFilter(ulong id, PF_FilterType type, PF_FilterFlags flags, PF_OpTarget target, PF_FilterType typeBase)
        {
            return pf_addFilter_native(id, type, flags, target, typeBase) != 0;
        }

        public static bool pf_isFilterActive(ulong id, PF_FilterType type)
        {
            return pf_isFilterActive_native(id, type) != 0;
        }

        public static bool pf_canDisableFiltering(ulong id)
        {
            return pf_canDisableFiltering_native(id) != 0;
        }

        /// <summary>
        /// Only the pointer from getNativeObject crosses to the native side; the managed PFObject
        /// itself is not marshalled.
        /// </summary>
        public static bool pf_postObject(ulong id, ref PFObject pObject)
        {
            return pf_postObject_native(id, pObject.getNativeObject()) != 0;
        }
    }
}
