/*
 * Presents a COM IStream as a read-only, seekable System.IO.Stream. The constructor takes the
 * IStream by reference, keeps it and clears the caller's variable. Read and Seek each allocate a
 * small unmanaged block with AllocHGlobal for the COM out-value (bytes read or new position), call
 * the IStream, read the value back, and hand the pointer to NativeMemory.jDMDgtSMRb in a finally
 * block. Position's getter and setter go through Seek, while Write and SetLength throw
 * NotSupportedException. Length, Read and Seek first check that _stream is non-null.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using Diagnostics;
using Interop;
using Validation;

namespace ComStreamInterop
{
    internal sealed partial class ComStreamAdapter : System.IO.Stream
    {
        /// <summary>
        /// Held as object and cast to IStream at each use; a null value is what ThrowIfDisposed
        /// treats as disposed.
        /// </summary>
        object _stream;
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ThrowIfDisposed()
        {
            if (_stream == null)
            {
                throw new ObjectDisposedException("this");
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public ComStreamAdapter(ref System.Runtime.InteropServices.ComTypes.IStream stream)
        {
            ReportAccess();
            pkFHAvUTFnictnFJZleS(this);
            ArgumentGuard.CASD51xcx1<System.Runtime.InteropServices.ComTypes.IStream>(stream, "stream");
            _stream = stream;
            // Clearing the by-ref argument leaves the caller's variable null once the adapter
            // holds the IStream.
            stream = null;
        }


        public override bool CanRead
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (true); }
        }
        public override bool CanSeek
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (true); }
        }
        public override bool CanWrite
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (false); }
        }
        /// <summary>
        /// Flush has no work to do because every write path throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Flush()
        {
        }
        public override long Length
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                ThrowIfDisposed();
                // Flag value 1 is STATFLAG_NONAME, so Stat returns no name string; only cbSize is
                // used.
                System.Runtime.InteropServices.ComTypes.STATSTG stat;
                ((System.Runtime.InteropServices.ComTypes.IStream)_stream).Stat(out stat, 1);
                return stat.cbSize;
            }
        }
        public override long Position
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (SeekViaStream(this, 0, System.IO.SeekOrigin.Current)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SeekViaStream(this, value, System.IO.SeekOrigin.Begin); }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int Read(byte[] buffer, int offset, int count)
        {
            ThrowIfDisposed();
            IntPtr bytesReadPtr = IntPtr.Zero;
            try
            {
                bytesReadPtr = AllocateUnmanaged(sizeof(int));
                // Count is the size of this temporary buffer, so a negative count fails here with
                // OverflowException.
                byte[] readBuffer = new byte[count];
                // The COM read always fills readBuffer from index 0, so the caller's offset is
                // applied only in the copy below.
                ReadFromComStream(_stream, readBuffer, count, bytesReadPtr);
                // Only the bytes actually read are copied. For example, with count 100 and 40
                // bytes left, the copy moves 40 bytes to buffer[offset] through buffer[offset+39],
                // and the method returns 40.
                CopyBuffer(readBuffer, 0, buffer, offset, ReadInt32Value(bytesReadPtr));
                // Nothing writes to the block between the two reads, so this returns the same
                // count that was just copied.
                return ReadInt32Value(bytesReadPtr);
            }
            finally
            {
                NativeMemory.jDMDgtSMRb(ref bytesReadPtr);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            ThrowIfDisposed();
            IntPtr position = IntPtr.Zero;
            try
            {
                position = AllocateUnmanaged(sizeof(long));
                // SeekOrigin's values Begin 0, Current 1 and End 2 match COM's STREAM_SEEK_SET,
                // CUR and END, so a plain cast is enough.
                SeekComStream(_stream, offset, (int)origin, position);
                return ReadInt64Value(position);
            }
            finally
            {
                NativeMemory.jDMDgtSMRb(ref position);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReportAccess()
        {
            RuntimeTracker.vQVSNGdzuso5H();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long SeekViaStream(object instance, long offset, System.IO.SeekOrigin origin)
        {
            // Calls the virtual Seek, so for this adapter it goes through the COM Seek path above.
            return (((System.IO.Stream)instance).Seek(offset, origin));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.IntPtr AllocateUnmanaged(int length)
        {
            return (Marshal.AllocHGlobal(length));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReadFromComStream(object instance, object pv, int cb, System.IntPtr pcbRead)
        {
            ((System.Runtime.InteropServices.ComTypes.IStream)instance).Read((byte[])pv, cb, pcbRead);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ReadInt32Value(System.IntPtr ptr)
        {
            return ((System.Runtime.InteropServices.Marshal.ReadInt32(ptr)));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CopyBuffer(object sourceArray, int sourceIndex, object destinationArray, int destinationIndex, int length)
        {
            Array.Copy((System.Array)sourceArray, sourceIndex, (System.Array)destinationArray, destinationIndex, length);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SeekComStream(object instance, long dlibMove, int dwOrigin, System.IntPtr plibNewPosition)
        {
            ((System.Runtime.InteropServices.ComTypes.IStream)instance).Seek(dlibMove, dwOrigin, plibNewPosition);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long ReadInt64Value(System.IntPtr ptr)
        {
            return ((System.Runtime.InteropServices.Marshal.ReadInt64(ptr)));
        }
    }
}
