/*
 * Presents a COM IStream as a read-only, seekable .NET Stream. The constructor takes the caller's
 * IStream and clears the caller's reference. Each read, seek or length query first checks that the
 * wrapped stream is still present. Read and Seek hand the COM call a small native buffer for its
 * output value, read the value back and free the buffer in a finally block. Internal static
 * helpers each wrap a single cast-and-call.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ComStreamInterop
{
    internal sealed class ComStreamWrapper : Stream
    {
        /// <summary>
        /// Holds the IStream as object; a null value means disposed, which ThrowIfDisposed reports.
        /// </summary>
        private object comStream;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ThrowIfDisposed()
        {
            if (this.comStream == null)
            {
                throw new ObjectDisposedException("this");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ComStreamWrapper(ref global::System.Runtime.InteropServices.ComTypes.IStream stream)
        {
            EnsureComInitialized();
            // Only the field is set after this call, so the caller's reference is cleared only
            // once the guard returns.
            GuardHelpers.ArgumentGuard.geQim83bgW<global::System.Runtime.InteropServices.ComTypes.IStream>(stream, "stream");
            this.comStream = stream;
            // Clearing the caller's ref variable leaves this wrapper as the only holder through
            // that path.
            stream = null;
        }

        public override bool CanRead
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return true; }
        }

        public override bool CanSeek
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return true; }
        }

        public override bool CanWrite
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return false; }
        }

        /// <summary>
        /// Has nothing to do, since the stream cannot be written.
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
                this.ThrowIfDisposed();
                global::System.Runtime.InteropServices.ComTypes.STATSTG a;
                ((global::System.Runtime.InteropServices.ComTypes.IStream)this.comStream).Stat(out a, 1);
                // Takes the size from the STATSTG that Stat fills in.
                return a.cbSize;
            }
        }

        public override long Position
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ComStreamWrapper.SeekStream(this, 0, SeekOrigin.Current); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ComStreamWrapper.SeekStream(this, value, SeekOrigin.Begin); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int Read(byte[] a, int b, int d)
        {
            this.ThrowIfDisposed();
            IntPtr e = IntPtr.Zero;
            try
            {
                // Four bytes hold the 32-bit count of bytes that IStream.Read reports.
                e = ComStreamWrapper.AllocNativeBuffer(4);
                // Reads into a temporary array of d bytes because IStream.Read writes from index
                // 0, while the caller wants the data at offset b. For example, with d = 100, b =
                // 10 and 40 bytes returned, a[10..49] is filled and 40 is returned.
                byte[] o = new byte[d];
                ComStreamWrapper.ReadFromComStream(this.comStream, o, d, e);
                ComStreamWrapper.CopyBuffer(o, 0, a, b, ComStreamWrapper.ReadNativeInt32(e));
                return ComStreamWrapper.ReadNativeInt32(e);
            }
            finally
            {
                // Runs even when the read throws, so the native buffer is released on every path.
                NativeMemory.NativeBuffers.LfaiTEZDdb(ref e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override long Seek(long a, SeekOrigin b)
        {
            this.ThrowIfDisposed();
            IntPtr d = IntPtr.Zero;
            try
            {
                // Eight bytes receive the new 64-bit position from IStream.Seek.
                d = ComStreamWrapper.AllocNativeBuffer(8);
                // SeekOrigin values 0, 1 and 2 match the COM seek origins set, current and end, so
                // a plain int cast is enough.
                ComStreamWrapper.SeekComStream(this.comStream, a, (int)b, d);
                return ComStreamWrapper.ReadNativeInt64(d);
            }
            finally
            {
                NativeMemory.NativeBuffers.LfaiTEZDdb(ref d);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetLength(long a)
        {
            throw new NotSupportedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Write(byte[] a, int b, int d)
        {
            throw new NotSupportedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnsureComInitialized() { ComRuntime.ComBootstrap.TLvNgkezZxd0h(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long SeekStream(object a, long b, SeekOrigin d) { return ((Stream)a).Seek(b, d); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IntPtr AllocNativeBuffer(int a) { return Marshal.AllocHGlobal(a); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReadFromComStream(object a, object b, int d, IntPtr e) { ((IStream)a).Read((byte[])b, d, e); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ReadNativeInt32(IntPtr a) { return Marshal.ReadInt32(a); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CopyBuffer(object a, int b, object d, int e, int o) { Array.Copy((Array)a, b, (Array)d, e, o); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SeekComStream(object a, long b, int d, IntPtr e) { ((IStream)a).Seek(b, d, e); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long ReadNativeInt64(IntPtr a) { return Marshal.ReadInt64(a); }
    }
}
