/*
 * Wraps a Win32 error code as a comparable value type and converts it to an HResult. Codes come
 * from a constructor or from the last error of a P/Invoke call, and the static constructor builds
 * a set of named instances. Zero and negative codes pass into an HResult unchanged, while positive
 * codes are masked to 16 bits and tagged with the error flag and Win32 facility. Equality, hashing
 * and both operators all compare the single stored int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Win32Interop
{
	/// <summary>
	/// Explicit layout with one int at offset 0 gives the struct the same size and bits as that
	/// code.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	internal struct Win32Error
	{
		/// <summary>
		/// Calls the module hook before storing the code, as the static constructor does.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Win32Error(int code)
		{
			Win32Error.InitializeModule();
			this.value = code;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static explicit operator HResultTypes.HResult(Win32Error error)
		{
			// Zero and negative codes keep their bit pattern: 0 stays 0 and -1 becomes 0xFFFFFFFF.
			if (error.value <= 0)
			{
				return new HResultTypes.HResult((uint)error.value);
			}
			// Positive codes keep only their low 16 bits: 5 stays 5, and 65541 (0x10005) also
			// becomes 5, before being combined with the error flag and the Win32 facility.
			return Win32Error.MakeHResult(true, ErrorCodes.Facility.Win32, error.value & 65535);
		}

		/// <summary>
		/// Goes through ToHResult, which applies the explicit conversion above.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public HResultTypes.HResult AsHResult()
		{
			return Win32Error.ToHResult(this);
		}

		/// <summary>
		/// Reads the error stored by the last P/Invoke call marked SetLastError, so it must run
		/// right after that call, before other interop can replace the value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Win32Error FromLastError()
		{
			return new Win32Error(Win32Error.ReadLastWin32Error());
		}

		/// <summary>
		/// Only a boxed Win32Error can match; null or a bare int holding the same code gives false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Equals(object obj)
		{
			if (!(obj is Win32Error))
			{
				return false;
			}
			return ((Win32Error)obj).value == this.value;
		}

		/// <summary>
		/// Hashes the code alone, so values that are equal under Equals share a hash.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int GetHashCode()
		{
			return this.value.GetHashCode();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool operator ==(Win32Error a, Win32Error b)
		{
			return a.value == b.value;
		}

		/// <summary>
		/// Goes through AreEqual, which uses ==, so the two operators always give opposite answers.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool operator !=(Win32Error a, Win32Error b)
		{
			return !Win32Error.AreEqual(a, b);
		}

		/// <summary>
		/// Runs the module hook, then builds every named instance; the fields below have no
		/// initializers, so they hold these codes only once this has run, which the runtime ensures
		/// before the type is first used.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static Win32Error()
		{
			Win32Error.InitializeModule();
			Win32Error.Success = new Win32Error(0);
			Win32Error.InvalidFunction = new Win32Error(1);
			Win32Error.FileNotFound = new Win32Error(2);
			Win32Error.PathNotFound = new Win32Error(3);
			Win32Error.TooManyOpenFiles = new Win32Error(4);
			Win32Error.AccessDenied = new Win32Error(5);
			Win32Error.InvalidHandle = new Win32Error(6);
			Win32Error.OutOfMemory = new Win32Error(14);
			Win32Error.NoMoreFiles = new Win32Error(18);
			Win32Error.SharingViolation = new Win32Error(32);
			Win32Error.InvalidParameter = new Win32Error(87);
			Win32Error.InsufficientBuffer = new Win32Error(122);
			Win32Error.NestingNotAllowed = new Win32Error(215);
			Win32Error.ErrorCode1018 = new Win32Error(1018);
			Win32Error.ErrorCode1168 = new Win32Error(1168);
			Win32Error.ErrorCode1169 = new Win32Error(1169);
			Win32Error.ErrorCode1200 = new Win32Error(1200);
			Win32Error.ErrorCode1223 = new Win32Error(1223);
			Win32Error.ErrorCode1407 = new Win32Error(1407);
			Win32Error.ErrorCode1410 = new Win32Error(1410);
			Win32Error.ErrorCode1804 = new Win32Error(1804);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeModule()
		{
			ModuleInit.ModuleInitializer.Touch();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static HResultTypes.HResult MakeHResult(bool isError, ErrorCodes.Facility facility, int code)
		{
			return HResultTypes.HResult.thbgEWh3uw(isError, facility, code);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static HResultTypes.HResult ToHResult(Win32Error error)
		{
			return (HResultTypes.HResult)error;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ReadLastWin32Error()
		{
			return Marshal.GetLastWin32Error();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AreEqual(Win32Error a, Win32Error b)
		{
			return a == b;
		}

		/// <summary>
		/// The only instance field; two values are equal exactly when these match.
		/// </summary>
		[FieldOffset(0)]
		private readonly int value;

		/// <summary>
		/// Named codes built by the static constructor; those called ErrorCode carry their number
		/// in the name.
		/// </summary>
		public static readonly Win32Error Success;

		public static readonly Win32Error InvalidFunction;

		public static readonly Win32Error FileNotFound;

		public static readonly Win32Error PathNotFound;

		public static readonly Win32Error TooManyOpenFiles;

		public static readonly Win32Error AccessDenied;

		public static readonly Win32Error InvalidHandle;

		public static readonly Win32Error OutOfMemory;

		public static readonly Win32Error NoMoreFiles;

		public static readonly Win32Error SharingViolation;

		public static readonly Win32Error InvalidParameter;

		public static readonly Win32Error InsufficientBuffer;

		public static readonly Win32Error NestingNotAllowed;

		public static readonly Win32Error ErrorCode1018;

		public static readonly Win32Error ErrorCode1168;

		public static readonly Win32Error ErrorCode1169;

		public static readonly Win32Error ErrorCode1200;

		public static readonly Win32Error ErrorCode1223;

		public static readonly Win32Error ErrorCode1407;

		public static readonly Win32Error ErrorCode1410;

		public static readonly Win32Error ErrorCode1804;
	}
}
