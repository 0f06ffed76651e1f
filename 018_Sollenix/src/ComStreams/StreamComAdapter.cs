/*
 * Exposes a .NET Stream to COM callers through the IStream interface, forwarding reads, writes,
 * seeks, flushes and resizing to the wrapped stream. Each supported IStream method first checks
 * the stream field, which Dispose sets to null, so later calls throw ObjectDisposedException.
 * Results go back through optional native pointers, and a zero pointer means the caller does not
 * want that value. The static helpers at the end take object arguments and cast them to Stream,
 * IStream or byte[] before calling through.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using JBLZuDnOBFuGPL8fNV4;
using mB1dY9194iQ5RX4FBQM;

namespace ComStreams
{
    internal sealed class StreamComAdapter : IStream, IDisposable
    {
        /// <summary>
        /// Holds the wrapped stream; null marks the adapter as disposed.
        /// </summary>
        private object stream;

        public StreamComAdapter(Stream stream)
        {
            ArgumentGuard.Y66Ljygtg9<Stream>(stream, GetResource(36508));
            this.stream = stream;
        }

        private void ThrowIfDisposed()
        {
            if (stream == null)
            {
                throw new ObjectDisposedException((string)GetResource(36480));
            }
        }

        /// <summary>
        /// Marked obsolete as an error, so direct calls on this class do not compile, while calls
        /// made through IStream still reach this body.
        /// </summary>
        [Obsolete("The method is not implemented", true)]
        public void Clone(out IStream clone)
        {
            clone = null;
            NotSupportedThrower.RcHIL36L99.fS2IcLqk21((string)GetResource(36524));
        }

        public void Commit(int commitFlags)
        {
            ThrowIfDisposed();
            FlushStream(stream);
        }

        /// <summary>
        /// Copies in 4096-byte chunks until count bytes are copied or a read returns 0 at end of
        /// stream. For example, count 10000 gives chunks of 4096, 4096 and 1808.
        /// </summary>
        public void CopyTo(IStream target, long count, IntPtr bytesReadPtr, IntPtr bytesWrittenPtr)
        {
            ArgumentGuard.Y66Ljygtg9<IStream>(target, GetResource(36588));
            ThrowIfDisposed();

            byte[] buffer = new byte[4096];
            long total = 0L;
            while (total < count)
            {
                int toRead = (int)Math.Min(buffer.Length, count - total);
                int read = ReadStream(stream, buffer, 0, toRead);
                if (read == 0)
                {
                    break;
                }

                // Passes IntPtr.Zero so the target reports no per-chunk count, and the bytes read
                // are assumed all written.
                WriteComStream(target, buffer, read, IntPtr.Zero);
                total += read;
            }

            if (IsNotEqual(IntPtr.Zero, bytesReadPtr))
            {
                WriteInt64Value(bytesReadPtr, total);
            }

            // Reports the same total as bytes read, not a count returned by the target.
            if (IsNotEqual(IntPtr.Zero, bytesWrittenPtr))
            {
                WriteInt64Value(bytesWrittenPtr, total);
            }
        }

        [Obsolete("The method is not implemented", true)]
        public void LockRegion(long offset, long length, int lockType)
        {
            NotSupportedThrower.RcHIL36L99.fS2IcLqk21((string)GetResource(36524));
        }

        public void Read(byte[] buffer, int count, IntPtr bytesReadPtr)
        {
            ThrowIfDisposed();
            // Always reads into the start of buffer; a short read is possible, so callers should
            // check the count written to bytesReadPtr.
            int read = ReadStream(stream, buffer, 0, count);
            if (IsNotEqual(IntPtr.Zero, bytesReadPtr))
            {
                WriteInt32Value(bytesReadPtr, read);
            }
        }

        [Obsolete("The method is not implemented", true)]
        public void Revert()
        {
            NotSupportedThrower.RcHIL36L99.fS2IcLqk21((string)GetResource(36524));
        }

        public void Seek(long offset, int origin, IntPtr newPositionPtr)
        {
            ThrowIfDisposed();
            // The COM origin is cast directly, so 0, 1 and 2 map to SeekOrigin Begin, Current and
            // End.
            long position = SeekStream(stream, offset, (SeekOrigin)origin);
            if (IsNotEqual(IntPtr.Zero, newPositionPtr))
            {
                WriteInt64Value(newPositionPtr, position);
            }
        }

        public void SetSize(long newSize)
        {
            ThrowIfDisposed();
            SetStreamLength(stream, newSize);
        }

        public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG statistics, int statFlags)
        {
            // Clears the output first so it is assigned even when ThrowIfDisposed throws.
            statistics = default(System.Runtime.InteropServices.ComTypes.STATSTG);
            ThrowIfDisposed();
            statistics.type = 2;
            // Length can throw on streams that do not support seeking.
            statistics.cbSize = GetStreamLength(stream);
            statistics.grfMode = 2;
            statistics.grfLocksSupported = 2;
        }

        [Obsolete("The method is not implemented", true)]
        public void UnlockRegion(long offset, long length, int lockType)
        {
            NotSupportedThrower.RcHIL36L99.fS2IcLqk21((string)GetResource(36524));
        }

        public void Write(byte[] buffer, int count, IntPtr bytesWrittenPtr)
        {
            ThrowIfDisposed();
            WriteStream(stream, buffer, 0, count);
            if (IsNotEqual(IntPtr.Zero, bytesWrittenPtr))
            {
                // Reports count as written because Stream.Write returns nothing to confirm a
                // smaller amount.
                WriteInt32Value(bytesWrittenPtr, count);
            }
        }

        /// <summary>
        /// Drops only the reference; the wrapped stream is not closed or disposed here.
        /// </summary>
        public void Dispose()
        {
            stream = null;
        }

        internal static object GetResource(int id)
        {
            return Resources2.ResourceStrings.F8GV6NtqmA(id);
        }

        internal static void FlushStream(object target)
        {
            ((Stream)target).Flush();
        }

        /// <summary>
        /// Both casts throw InvalidCastException if given objects of another type, as do the casts
        /// in the other helpers.
        /// </summary>
        internal static int ReadStream(object source, object buffer, int offset, int count)
        {
            return ((Stream)source).Read((byte[])buffer, offset, count);
        }

        internal static void WriteComStream(object target, object buffer, int count, IntPtr bytesWrittenPtr)
        {
            ((IStream)target).Write((byte[])buffer, count, bytesWrittenPtr);
        }

        internal static bool IsNotEqual(IntPtr left, IntPtr right)
        {
            return left != right;
        }

        internal static void WriteInt64Value(IntPtr pointer, long value)
        {
            Marshal.WriteInt64(pointer, value);
        }

        internal static void WriteInt32Value(IntPtr pointer, int value)
        {
            Marshal.WriteInt32(pointer, value);
        }

        internal static long SeekStream(object target, long offset, SeekOrigin origin)
        {
            return ((Stream)target).Seek(offset, origin);
        }

        internal static void SetStreamLength(object target, long length)
        {
            ((Stream)target).SetLength(length);
        }

        internal static long GetStreamLength(object target)
        {
            return ((Stream)target).Length;
        }

        internal static void WriteStream(object target, object buffer, int offset, int count)
        {
            ((Stream)target).Write((byte[])buffer, offset, count);
        }
    }
}
