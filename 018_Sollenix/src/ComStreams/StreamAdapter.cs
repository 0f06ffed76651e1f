/*
 * Exposes a .NET Stream to COM callers as an IStream. Each working member first checks that the
 * adapter is not disposed, forwards to the wrapped stream through small static helpers that cast
 * the stored object back to Stream, and writes optional result counts through native pointers when
 * the caller supplies them. Dispose drops the reference, after which those members throw
 * ObjectDisposedException. Clone, LockRegion, UnlockRegion and Revert never touch the stream.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ComStreams
{
	internal sealed partial class StreamAdapter : IStream, IDisposable
	{
		/// <summary>
		/// Holds the wrapped Stream typed as object; null marks the adapter as disposed, which
		/// Dispose sets and EnsureNotDisposed checks, and the helpers cast it back to Stream on
		/// every call.
		/// </summary>
		private object stream;

		/// <summary>
		/// Runs the module hook and the class setup call before the argument check, then keeps a
		/// reference to the caller's stream; nothing in the adapter ever closes it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public StreamAdapter(Stream stream)
		{
			StreamAdapter.InitializeModule();
			StreamAdapter.QlnN8RUhReSJHNDEUVNv(this);
			ValidationHelpers.ArgumentValidator.E6iHE1HLs3<Stream>(stream, StreamAdapter.LookupString(36508));
			this.stream = stream;
		}

		/// <summary>
		/// Guard at the start of each forwarding member, so every call after Dispose fails with
		/// ObjectDisposedException instead of a NullReferenceException from a helper.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EnsureNotDisposed()
		{
			if (this.stream == null)
			{
				throw new ObjectDisposedException((string)StreamAdapter.LookupString(36480));
			}
		}

		/// <summary>
		/// Marked obsolete as an error, so direct C# calls fail to compile, but COM callers still
		/// reach it through IStream; it sets ppstm to null and never uses the stream.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("The method is not implemented", true)]
		public void Clone(out IStream ppstm)
		{
			ppstm = null;
			HResultTypes.HResult result = HResultTypes.HResult.CaIgHs9FMT;
			result.BhlgotxdaM((string)StreamAdapter.LookupString(36524));
		}

		/// <summary>
		/// grfCommitFlags is ignored; a commit is just a flush of the wrapped stream.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Commit(int grfCommitFlags)
		{
			this.EnsureNotDisposed();
			StreamAdapter.FlushStream(this.stream);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
		{
			ValidationHelpers.ArgumentValidator.E6iHE1HLs3<IStream>(pstm, StreamAdapter.LookupString(36588));
			this.EnsureNotDisposed();
			// Copies in 4096-byte chunks so a large cb never needs one big buffer; with cb 10000
			// the reads ask for 4096, 4096 and then 1808 bytes.
			byte[] buffer = new byte[4096];
			long total = 0L;
			while (total < cb)
			{
				// Math.Min keeps each request within both the buffer and the bytes still owed, so
				// the cast to int cannot overflow.
				int read = StreamAdapter.ReadStream(this.stream, buffer, 0, (int)Math.Min((long)buffer.Length, cb - total));
				// A zero read means the source reached its end, so fewer than cb bytes may be
				// copied; a zero or negative cb skips the loop and reports 0.
				if (read == 0)
				{
					break;
				}
				// Passes IntPtr.Zero so the destination reports no count; each chunk is taken as
				// fully written, which is why both out counts below receive the same total.
				StreamAdapter.WriteComStream(pstm, buffer, read, IntPtr.Zero);
				total += (long)read;
			}
			if (StreamAdapter.IsNotEqual(IntPtr.Zero, pcbRead))
			{
				StreamAdapter.WriteInt64Ptr(pcbRead, total);
			}
			if (StreamAdapter.IsNotEqual(IntPtr.Zero, pcbWritten))
			{
				StreamAdapter.WriteInt64Ptr(pcbWritten, total);
			}
		}

		/// <summary>
		/// Like Clone, it cannot be called from C# code and ignores its arguments and the stream.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("The method is not implemented", true)]
		public void LockRegion(long libOffset, long cb, int dwLockType)
		{
			HResultTypes.HResult.CaIgHs9FMT.BhlgotxdaM((string)StreamAdapter.LookupString(36524));
		}

		/// <summary>
		/// Makes a single Read call, so it may return fewer than cb bytes before the end; pcbRead
		/// gets the real count, which is 0 at end of stream. A cb larger than pv makes Stream.Read
		/// throw.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Read(byte[] pv, int cb, IntPtr pcbRead)
		{
			this.EnsureNotDisposed();
			int read = StreamAdapter.ReadStream(this.stream, pv, 0, cb);
			if (StreamAdapter.IsNotEqual(IntPtr.Zero, pcbRead))
			{
				StreamAdapter.WriteInt32Ptr(pcbRead, read);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("The method is not implemented", true)]
		public void Revert()
		{
			HResultTypes.HResult.CaIgHs9FMT.BhlgotxdaM((string)StreamAdapter.LookupString(36524));
		}

		/// <summary>
		/// Casts dwOrigin straight to SeekOrigin, relying on the COM origin values 0, 1 and 2
		/// lining up with Begin, Current and End; the resulting absolute position goes to
		/// plibNewPosition when given.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
		{
			this.EnsureNotDisposed();
			long position = StreamAdapter.SeekStream(this.stream, dlibMove, (SeekOrigin)dwOrigin);
			if (StreamAdapter.IsNotEqual(IntPtr.Zero, plibNewPosition))
			{
				StreamAdapter.WriteInt64Ptr(plibNewPosition, position);
			}
		}

		/// <summary>
		/// Streams that cannot change length throw from SetLength.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetSize(long libNewSize)
		{
			this.EnsureNotDisposed();
			StreamAdapter.SetStreamLength(this.stream, libNewSize);
		}

		/// <summary>
		/// grfStatFlag is ignored; only type, size, mode and lock fields are filled, with fixed
		/// values plus the current length, and the name and timestamps stay at their defaults.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
		{
			pstatstg = default(System.Runtime.InteropServices.ComTypes.STATSTG);
			this.EnsureNotDisposed();
			pstatstg.type = 2;
			pstatstg.cbSize = StreamAdapter.GetStreamLength(this.stream);
			pstatstg.grfMode = 2;
			pstatstg.grfLocksSupported = 2;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("The method is not implemented", true)]
		public void UnlockRegion(long libOffset, long cb, int dwLockType)
		{
			HResultTypes.HResult.CaIgHs9FMT.BhlgotxdaM((string)StreamAdapter.LookupString(36524));
		}

		/// <summary>
		/// Reports cb as written because Stream.Write returns nothing and either writes every byte
		/// or throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Write(byte[] pv, int cb, IntPtr pcbWritten)
		{
			this.EnsureNotDisposed();
			StreamAdapter.WriteStream(this.stream, pv, 0, cb);
			if (StreamAdapter.IsNotEqual(IntPtr.Zero, pcbWritten))
			{
				StreamAdapter.WriteInt32Ptr(pcbWritten, cb);
			}
		}

		/// <summary>
		/// Only drops the reference, leaving the wrapped stream open; a second call does nothing
		/// more.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			this.stream = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeModule()
		{
			ModuleInit.ModuleInitializer.Touch();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LookupString(int id)
		{
			return ResourceAccess.ResourceLookup.RNWxJwmw4T(id);
		}

		/// <summary>
		/// Each static helper below casts its object arguments to the needed type, so passing the
		/// wrong type throws InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FlushStream(object target)
		{
			((Stream)target).Flush();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ReadStream(object target, object buffer, int offset, int count)
		{
			return ((Stream)target).Read((byte[])buffer, offset, count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteComStream(object target, object buffer, int count, IntPtr written)
		{
			((IStream)target).Write((byte[])buffer, count, written);
		}

		/// <summary>
		/// Lets callers skip optional out counts when COM passes a null pointer.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsNotEqual(IntPtr a, IntPtr b)
		{
			return a != b;
		}

		/// <summary>
		/// Writes 8 bytes at pointer, so the caller must supply that much writable memory.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteInt64Ptr(IntPtr pointer, long value)
		{
			Marshal.WriteInt64(pointer, value);
		}

		/// <summary>
		/// Writes 4 bytes at pointer, for the int-sized counts of Read and Write.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteInt32Ptr(IntPtr pointer, int value)
		{
			Marshal.WriteInt32(pointer, value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long SeekStream(object target, long offset, SeekOrigin origin)
		{
			return ((Stream)target).Seek(offset, origin);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStreamLength(object target, long length)
		{
			((Stream)target).SetLength(length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long GetStreamLength(object target)
		{
			return ((Stream)target).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteStream(object target, object buffer, int offset, int count)
		{
			((Stream)target).Write((byte[])buffer, offset, count);
		}
	}
}
