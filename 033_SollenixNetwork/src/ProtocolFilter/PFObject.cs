/*
 * Wraps a handle to a native protocol-filter object and forwards each operation to an export of
 * the native library through cdecl P/Invoke. Each instance stores the raw pointer and an ownership
 * flag. When the flag is set, Dispose or the finalizer releases the native object once through
 * free, and free also zeroes the pointer. Wrappers returned by create, clone and detach own their
 * pointers, while getStream wraps the stream pointer in a PFStream. Calls made after free pass a
 * zero pointer to the native side.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Security.Permissions;

namespace Sollenix.Network.ProtocolFilter
{
    public class PFObject : IDisposable
    {
        [DllImport("SollenixNetApi", EntryPoint = "PFObject_create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr PFObject_create(PF_ObjectType type, int nStreams);

        [DllImport("SollenixNetApi", EntryPoint = "PFObject_getType", CallingConvention = CallingConvention.Cdecl)]
        private static extern int PFObject_getType(IntPtr nativeObject);

        [DllImport("SollenixNetApi", EntryPoint = "PFObject_setType", CallingConvention = CallingConvention.Cdecl)]
        private static extern void PFObject_setType(IntPtr nativeObject, PF_ObjectType type);

        [DllImport("SollenixNetApi", EntryPoint = "PFObject_isReadOnly", CallingConvention = CallingConvention.Cdecl)]
        private static extern int PFObject_isReadOnly(IntPtr nativeObject);

        [DllImport("SollenixNetApi", EntryPoint = "PFObject_setReadOnly", CallingConvention = CallingConvention.Cdecl)]
        private static extern int PFObject_setReadOnly(IntPtr nativeObject, int value);

        [DllImport("SollenixNetApi", EntryPoint = "PFObject_getStreamCount", CallingConvention = CallingConvention.Cdecl)]
        private static extern int PFObject_getStreamCount(IntPtr nativeObject);

        [DllImport("SollenixNetApi", EntryPoint = "PFObject_getStream", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr PFObject_getStream(IntPtr nativeObject, int index);

        [DllImport("SollenixNetApi", EntryPoint = "PFObject_clear", CallingConvention = CallingConvention.Cdecl)]
        private static extern void PFObject_clear(IntPtr nativeObject);

        [DllImport("SollenixNetApi", EntryPoint = "PFObject_clone", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr PFObject_clone(IntPtr nativeObject);

        [DllImport("SollenixNetApi", EntryPoint = "PFObject_detach", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr PFObject_detach(IntPtr nativeObject);

        [DllImport("SollenixNetApi", EntryPoint = "PFObject_free", CallingConvention = CallingConvention.Cdecl)]
        private static extern void PFObject_free(IntPtr nativeObject);

        /// <summary>
        /// Wraps an existing native pointer; mustDelete decides whether disposal frees it, so pass
        /// false for pointers whose lifetime is managed elsewhere.
        /// </summary>
        public PFObject(IntPtr nativeObject, bool mustDelete)
        {
            m_nativeObject = nativeObject;
            m_mustDelete = mustDelete;
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~PFObject()
        {
            Dispose(false);
        }
    
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The m_disposed flag makes repeated calls harmless; the disposing argument changes
        /// nothing here, since freeing the native pointer is the only cleanup step.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (m_mustDelete)
                    free();

                m_disposed = true;
            }
        }

        /// <summary>
        /// The returned wrapper owns the new pointer, so disposing it frees the native object.
        /// </summary>
        public static PFObject create(PF_ObjectType type, int nStreams)
        {
            return new PFObject(PFObject_create(type, nStreams), true);
        }

        public IntPtr getNativeObject()
        {
            return m_nativeObject;
        }

        public PF_ObjectType getType()
        {
            // The native int is cast to the enum without any range check.
            return ((PF_ObjectType) (PFObject_getType(m_nativeObject)));
        }

        public void setType(PF_ObjectType type)
        {
            PFObject_setType(m_nativeObject, type);
        }

        public bool isReadOnly()
        {
            // Any nonzero native result counts as true.
            return PFObject_isReadOnly(m_nativeObject) != 0;
        }

        public void setReadOnly(bool value)
        {
            // The bool goes to the native side as 1 or 0, and the native return value is
            // discarded.
            PFObject_setReadOnly(m_nativeObject, (value ? 1 : 0));
        }

        public int getStreamCount()
        {
            return PFObject_getStreamCount(m_nativeObject);
        }

        public PFStream getStream(int index)
        {
            // A zero pointer from the native side comes back as null rather than as a wrapper
            // around nothing.
            IntPtr nativeResult = PFObject_getStream(m_nativeObject, index);

            if (nativeResult == IntPtr.Zero)
                return null;

            // The PFStream receives no ownership flag from this call.
            return new PFStream(nativeResult);
        }

        public void clear()
        {
            PFObject_clear(m_nativeObject);
        }

        public PFObject clone()
        {
            // The copy gets its own owning wrapper, whatever this instance's mustDelete setting
            // is.
            IntPtr nativeResult = PFObject_clone(m_nativeObject);

            if (nativeResult == IntPtr.Zero)
                return null;

            return new PFObject(nativeResult, true);
        }

        public PFObject detach()
        {
            // The result is wrapped as owned, so the caller must dispose it; m_nativeObject in
            // this instance is left as it was.
            IntPtr nativeResult = PFObject_detach(m_nativeObject);

            if (nativeResult == IntPtr.Zero)
                return null;

            return new PFObject(nativeResult, true);
        }

        /// <summary>
        /// Zeroing the pointer after the native free keeps a later Dispose or free call from
        /// releasing it a second time.
        /// </summary>
        public void free()
        {
            if (m_nativeObject != IntPtr.Zero)
            {
                PFObject_free(m_nativeObject);
                m_nativeObject = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Becomes zero once free has run.
        /// </summary>
        private IntPtr m_nativeObject;
        private bool m_disposed;
        /// <summary>
        /// Set only by the constructor and never changed afterwards.
        /// </summary>
        private bool m_mustDelete;
    }
}
