/*
 * Wraps a 32-bit status value and splits it into a failure bit, a facility field and a 16-bit
 * code. Named static instances are set once in the static constructor: some from raw numbers, some
 * as copies of earlier fields and some built with Create. ToString finds a name by reflection,
 * first over these fields and then over ErrorInfoHolder for Win32-facility values, and falls back
 * to hex if neither matches. ThrowOnFailure turns a failing value into an exception through the
 * runtime's mapping, then replaces or rebuilds it so it carries the caller's text or that name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using bUjgegq39H6t5EtgjKt;
using z8gClGqjMp6aoOP2Uxb;

namespace HResults
{
	[StructLayout(LayoutKind.Explicit)]
	internal struct HResult
	{
		/// <summary>
		/// The only field, placed at offset 0, so the struct has the size and layout of a raw uint.
		/// Every comparison, hash and conversion reads just this value.
		/// </summary>
		[FieldOffset(0)]
		private readonly uint value;

		public static readonly HResult Ok;

		public static readonly HResult FalseResult;

		public static readonly HResult Pending;

		public static readonly HResult NotImplemented;

		public static readonly HResult NoInterface;

		public static readonly HResult InvalidPointer;

		public static readonly HResult Aborted;

		public static readonly HResult Failed;

		public static readonly HResult Unexpected;

		public static readonly HResult StorageFault;

		public static readonly HResult OleFault00003;

		public static readonly HResult OleFault00064;

		public static readonly HResult OleFault00069;

		public static readonly HResult OleFault0006A;

		public static readonly HResult OleFault0006B;

		public static readonly HResult ClassNotRegistered;

		public static readonly HResult OleFault00F03;

		public static readonly HResult OleFault00F04;

		public static readonly HResult OleFault00F05;

		public static readonly HResult AccessDenied;

		public static readonly HResult OutOfMemory;

		public static readonly HResult InvalidArgument;

		public static readonly HResult WinFault00216;

		public static readonly HResult ExtendedFault01622;

		public static readonly HResult NtStatusFault2;

		public static readonly HResult NtStatusFault;

		/// <summary>
		/// These fields hold the same values as earlier fields. ToString may therefore return
		/// either name for such a value, depending on the order in which reflection lists the
		/// fields.
		/// </summary>
		public static readonly HResult FailedCopy;

		public static readonly HResult InvalidArgumentCopy;

		public static readonly HResult OutOfMemoryCopy;

		public static readonly HResult NotImplementedCopy;

		public static readonly HResult AbortedCopy;

		public static readonly HResult AccessDeniedCopy;

		public static readonly HResult WinFaultCopy;

		/// <summary>
		/// Each of these is built by Create with the failure bit set and the WinCodec facility.
		/// IsFailure is true for all of them, and GetCode returns the number in the name, since
		/// each number fits in 16 bits.
		/// </summary>
		public static readonly HResult ErrorCode12036;

		public static readonly HResult ErrorCode12037;

		public static readonly HResult ErrorCode12039;

		public static readonly HResult ErrorCode12043;

		public static readonly HResult ErrorCode12044;

		public static readonly HResult ErrorCode12045;

		public static readonly HResult ErrorCode12096;

		public static readonly HResult ErrorCode12097;

		public static readonly HResult ErrorCode12098;

		public static readonly HResult ErrorCode12099;

		public static readonly HResult ErrorCode12100;

		public static readonly HResult ErrorCode12101;

		public static readonly HResult ErrorCode12102;

		public static readonly HResult ErrorCode12104;

		public static readonly HResult ErrorCode12105;

		public static readonly HResult ErrorCode12112;

		public static readonly HResult ErrorCode12113;

		public static readonly HResult ErrorCode12114;

		public static readonly HResult ErrorCode12128;

		public static readonly HResult ErrorCode12129;

		public static readonly HResult ErrorCode12130;

		public static readonly HResult ErrorCode12131;

		public static readonly HResult ErrorCode12144;

		public static readonly HResult ErrorCode12145;

		public static readonly HResult ErrorCode12146;

		public static readonly HResult ErrorCode12147;

		public static readonly HResult ErrorCode12160;

		public static readonly HResult ErrorCode12161;

		public static readonly HResult ErrorCode12170;

		public static readonly HResult ErrorCode12171;

		public static readonly HResult ErrorCode12172;

		public static readonly HResult ErrorCode12173;

		public static readonly HResult ErrorCode12174;

		public static readonly HResult ErrorCode12175;

		public static readonly HResult ErrorCode12176;

		public static readonly HResult ErrorCode12177;

		public static readonly HResult ErrorCode12178;

		public static readonly HResult ErrorCode12179;

		public HResult(uint a)
		{
			value = a;
		}

		/// <summary>
		/// Reinterprets the bits of a signed value in the default unchecked context, so -1 is
		/// stored as 0xFFFFFFFF rather than rejected.
		/// </summary>
		public HResult(int a)
		{
			value = (uint)a;
		}

		/// <summary>
		/// Reinterprets the bits the other way, so values with the top bit set, such as Pending's
		/// 2147483658, come out negative.
		/// </summary>
		public static explicit operator int(HResult a)
		{
			return (int)a.value;
		}

		/// <summary>
		/// Ors bit 31 (int.MinValue cast to uint is 0x80000000) with the facility shifted up 16
		/// bits and the raw code. Example: Create(true, f, 12036) gives 0x80000000 | f &lt;&lt; 16
		/// | 0x2F04. The code is not masked, so it must fit in 16 bits and the facility in 13 for
		/// GetCode and GetFacility to read them back unchanged.
		/// </summary>
		public static HResult Create(bool isError, FacilityCode facility, int code)
		{
			return new HResult((uint)(isError ? int.MinValue : 0) | (uint)(int)facility << 16 | (uint)code);
		}

		public FacilityCode GetFacility()
		{
			return FacilityOf((int)value);
		}

		/// <summary>
		/// The arithmetic shift copies the sign bit into the high bits, and the 8191 mask keeps
		/// only the original bits 16 to 28. As a result, bits 29 to 31, including the failure bit,
		/// never reach the facility.
		/// </summary>
		public static FacilityCode FacilityOf(int a)
		{
			return (FacilityCode)(a >> 16 & 8191);
		}

		public int GetCode()
		{
			return CodeOf((int)value);
		}

		/// <summary>
		/// Keeps the low 16 bits. For a Create result this is the code passed in, for example
		/// 12036.
		/// </summary>
		public static int CodeOf(int a)
		{
			return a & 65535;
		}

		/// <summary>
		/// Looks for a name in three steps. It first checks the public static HResult fields for an
		/// equal value. For Win32-facility values only, it then checks ErrorInfoHolder fields whose
		/// cast to HResult matches and shows the result as HRESULT_FROM_WIN32(name). Otherwise it
		/// prints eight hex digits, so an unmatched value of 291 prints "0x00000123".
		/// </summary>
		public override string ToString()
		{
			foreach (FieldInfo field in typeof(HResult).GetFields(BindingFlags.Static | BindingFlags.Public))
			{
				if (field.FieldType == typeof(HResult) && (HResult)field.GetValue(null) == this)
				{
					return field.Name;
				}
			}
			if (GetFacility() == FacilityCode.Win32)
			{
				foreach (FieldInfo field in typeof(ErrorInfoHolder).GetFields(BindingFlags.Static | BindingFlags.Public))
				{
					if (field.FieldType == typeof(ErrorInfoHolder) && (HResult)(ErrorInfoHolder)field.GetValue(null) == this)
					{
						return "HRESULT_FROM_WIN32(" + field.Name + ")";
					}
				}
			}
			return string.Format(CultureInfo.InvariantCulture, "0x{0:X8}", new object[] { value });
		}

		/// <summary>
		/// Only a boxed HResult can be equal. Any other type, even a boxed uint with the same bits,
		/// gives false.
		/// </summary>
		public override bool Equals(object a)
		{
			if (!(a is HResult))
			{
				return false;
			}
			return ((HResult)a).value == value;
		}

		/// <summary>
		/// Hashes the same field that Equals and == compare, so equal values always produce equal
		/// hashes.
		/// </summary>
		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		public static bool operator ==(HResult a, HResult b)
		{
			return a.value == b.value;
		}

		public static bool operator !=(HResult a, HResult b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Success means the sign bit is clear. FalseResult (1) therefore counts as success, while
		/// anything Create builds with isError true counts as failure.
		/// </summary>
		public bool IsSuccess()
		{
			return (int)value >= 0;
		}

		public bool IsFailure()
		{
			return (int)value < 0;
		}

		public void ThrowOnFailure()
		{
			ThrowOnFailure(null);
		}

		/// <summary>
		/// Returns without throwing on success. A null or empty message is replaced by the name
		/// from ToString.
		/// </summary>
		public void ThrowOnFailure(string a)
		{
			if (!IsFailure())
			{
				return;
			}
			if (string.IsNullOrEmpty(a))
			{
				a = ToString();
			}
			// The runtime maps the value to an exception type. The -1 pointer tells it not to use
			// any current error info object.
			Exception ex = Marshal.GetExceptionForHR((int)value, new IntPtr(-1));
			// A plain COMException means the runtime had no more specific type. In that case,
			// Win32-facility values become a Win32Exception holding the low 16-bit code, and all
			// other values become a COMException keeping the full value, both with the message.
			if (ex.GetType() == typeof(COMException))
			{
				if (GetFacility() == FacilityCode.Win32)
				{
					ex = new Win32Exception(GetCode(), a);
				}
				else
				{
					ex = new COMException(a, (int)value);
				}
			}
			else
			{
				// A more specific exception type is rebuilt through its single-string constructor
				// so that it carries the message. A type without such a constructor is thrown
				// exactly as the runtime made it.
				ConstructorInfo constructor = ex.GetType().GetConstructor(new Type[] { typeof(string) });
				if (constructor != null)
				{
					ex = constructor.Invoke(new object[] { a }) as Exception;
				}
			}
			throw ex;
		}

		/// <summary>
		/// Casts the value returned by ErrorInfoHolder.H7wVbbiial to HResult and throws, with the
		/// default message, only if that value is a failure.
		/// </summary>
		public static void ThrowLastError()
		{
			((HResult)ErrorInfoHolder.H7wVbbiial()).ThrowOnFailure();
		}

		/// <summary>
		/// The order of assignments matters here. The Copy fields read their sources, and a source
		/// not yet assigned would still hold the default zero value, so each copy must stay below
		/// the field it copies.
		/// </summary>
		static HResult()
		{
			Ok = new HResult(0);
			FalseResult = new HResult(1);
			Pending = new HResult(2147483658u);
			NotImplemented = new HResult(2147500033u);
			NoInterface = new HResult(2147500034u);
			InvalidPointer = new HResult(2147500035u);
			Aborted = new HResult(2147500036u);
			Failed = new HResult(2147500037u);
			Unexpected = new HResult(2147549183u);
			StorageFault = new HResult(2147680257u);
			OleFault00003 = new HResult(2147745795u);
			OleFault00064 = new HResult(2147745892u);
			OleFault00069 = new HResult(2147745897u);
			OleFault0006A = new HResult(2147745898u);
			OleFault0006B = new HResult(2147745899u);
			ClassNotRegistered = new HResult(2147746132u);
			OleFault00F03 = new HResult(2147749635u);
			OleFault00F04 = new HResult(2147749636u);
			OleFault00F05 = new HResult(2147749637u);
			AccessDenied = new HResult(2147942405u);
			OutOfMemory = new HResult(2147942414u);
			InvalidArgument = new HResult(2147942487u);
			WinFault00216 = new HResult(2147942934u);
			ExtendedFault01622 = new HResult(2148734498u);
			NtStatusFault2 = new HResult(3222072867u);
			NtStatusFault = new HResult(3222072877u);
			FailedCopy = Failed;
			InvalidArgumentCopy = InvalidArgument;
			OutOfMemoryCopy = OutOfMemory;
			NotImplementedCopy = NotImplemented;
			AbortedCopy = Aborted;
			AccessDeniedCopy = AccessDenied;
			WinFaultCopy = WinFault00216;
			ErrorCode12036 = Create(true, FacilityCode.WinCodec, 12036);
			ErrorCode12037 = Create(true, FacilityCode.WinCodec, 12037);
			ErrorCode12039 = Create(true, FacilityCode.WinCodec, 12039);
			ErrorCode12043 = Create(true, FacilityCode.WinCodec, 12043);
			ErrorCode12044 = Create(true, FacilityCode.WinCodec, 12044);
			ErrorCode12045 = Create(true, FacilityCode.WinCodec, 12045);
			ErrorCode12096 = Create(true, FacilityCode.WinCodec, 12096);
			ErrorCode12097 = Create(true, FacilityCode.WinCodec, 12097);
			ErrorCode12098 = Create(true, FacilityCode.WinCodec, 12098);
			ErrorCode12099 = Create(true, FacilityCode.WinCodec, 12099);
			ErrorCode12100 = Create(true, FacilityCode.WinCodec, 12100);
			ErrorCode12101 = Create(true, FacilityCode.WinCodec, 12101);
			ErrorCode12102 = Create(true, FacilityCode.WinCodec, 12102);
			ErrorCode12104 = Create(true, FacilityCode.WinCodec, 12104);
			ErrorCode12105 = Create(true, FacilityCode.WinCodec, 12105);
			ErrorCode12112 = Create(true, FacilityCode.WinCodec, 12112);
			ErrorCode12113 = Create(true, FacilityCode.WinCodec, 12113);
			ErrorCode12114 = Create(true, FacilityCode.WinCodec, 12114);
			ErrorCode12128 = Create(true, FacilityCode.WinCodec, 12128);
			ErrorCode12129 = Create(true, FacilityCode.WinCodec, 12129);
			ErrorCode12130 = Create(true, FacilityCode.WinCodec, 12130);
			ErrorCode12131 = Create(true, FacilityCode.WinCodec, 12131);
			ErrorCode12144 = Create(true, FacilityCode.WinCodec, 12144);
			ErrorCode12145 = Create(true, FacilityCode.WinCodec, 12145);
			ErrorCode12146 = Create(true, FacilityCode.WinCodec, 12146);
			ErrorCode12147 = Create(true, FacilityCode.WinCodec, 12147);
			ErrorCode12160 = Create(true, FacilityCode.WinCodec, 12160);
			ErrorCode12161 = Create(true, FacilityCode.WinCodec, 12161);
			ErrorCode12170 = Create(true, FacilityCode.WinCodec, 12170);
			ErrorCode12171 = Create(true, FacilityCode.WinCodec, 12171);
			ErrorCode12172 = Create(true, FacilityCode.WinCodec, 12172);
			ErrorCode12173 = Create(true, FacilityCode.WinCodec, 12173);
			ErrorCode12174 = Create(true, FacilityCode.WinCodec, 12174);
			ErrorCode12175 = Create(true, FacilityCode.WinCodec, 12175);
			ErrorCode12176 = Create(true, FacilityCode.WinCodec, 12176);
			ErrorCode12177 = Create(true, FacilityCode.WinCodec, 12177);
			ErrorCode12178 = Create(true, FacilityCode.WinCodec, 12178);
			ErrorCode12179 = Create(true, FacilityCode.WinCodec, 12179);
		}
	}
}
