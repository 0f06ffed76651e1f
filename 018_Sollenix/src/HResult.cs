/*
 * Wraps a 32-bit result code in a value type that can be built from raw bits or from an error
 * flag, facility and code, split back into facility and code, compared by value, named for display
 * and turned into an exception. The static constructor fills the named codes as static fields.
 * ToString finds a name by reflecting over those fields, and over ErrorInfo's fields for
 * Win32-facility codes. ThrowIfFailed and ThrowLastError both go through ThrowWithMessage, which
 * does nothing for success codes and otherwise throws a mapped exception carrying the message.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// Explicit layout with one field at offset zero makes the struct exactly the four bytes of the raw
/// code, so it has the same size and bits as a plain 32-bit result value.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct HResult
{
	[FieldOffset(0)]
	private readonly uint _value;

	/// <summary>
	/// Every named field below is assigned in the static constructor, not at its declaration.
	/// </summary>
	public static readonly HResult Ok;

	public static readonly HResult SFalse;

	public static readonly HResult Hr2147483658;

	public static readonly HResult NotImplemented;

	public static readonly HResult NoInterface;

	public static readonly HResult NullPointer;

	public static readonly HResult Abort;

	public static readonly HResult Fail;

	public static readonly HResult Hr2147549183;

	public static readonly HResult Hr2147680257;

	public static readonly HResult Hr2147745795;

	public static readonly HResult Hr2147745892;

	public static readonly HResult Hr2147745897;

	public static readonly HResult Hr2147745898;

	public static readonly HResult Hr2147745899;

	public static readonly HResult Hr2147746132;

	public static readonly HResult Hr2147749635;

	public static readonly HResult Hr2147749636;

	public static readonly HResult Hr2147749637;

	public static readonly HResult AccessDenied;

	public static readonly HResult OutOfMemory;

	public static readonly HResult InvalidArgument;

	public static readonly HResult Hr2147942934;

	public static readonly HResult Hr2148734498;

	public static readonly HResult Hr3222072867;

	public static readonly HResult Hr3222072877;

	/// <summary>
	/// This field and the six after it are copies of earlier fields, so each shares its value with
	/// another name; ToString can return either name for that value.
	/// </summary>
	public static readonly HResult Fail2;

	public static readonly HResult InvalidArgument2;

	public static readonly HResult OutOfMemory2;

	public static readonly HResult NotImplemented2;

	public static readonly HResult Abort2;

	public static readonly HResult AccessDenied2;

	public static readonly HResult Hr2147942934Alias;

	/// <summary>
	/// These fields are not literals; the static constructor builds each one with MakeHResult, with
	/// the error bit set and the WinCodec facility.
	/// </summary>
	public static readonly HResult Facility2200Code12036;

	public static readonly HResult Facility2200Code12037;

	public static readonly HResult Facility2200Code12039;

	public static readonly HResult Facility2200Code12043;

	public static readonly HResult Facility2200Code12044;

	public static readonly HResult Facility2200Code12045;

	public static readonly HResult Facility2200Code12096;

	public static readonly HResult Facility2200Code12097;

	public static readonly HResult Facility2200Code12098;

	public static readonly HResult Facility2200Code12099;

	public static readonly HResult Facility2200Code12100;

	public static readonly HResult Facility2200Code12101;

	public static readonly HResult Facility2200Code12102;

	public static readonly HResult Facility2200Code12104;

	public static readonly HResult Facility2200Code12105;

	public static readonly HResult Facility2200Code12112;

	public static readonly HResult Facility2200Code12113;

	public static readonly HResult Facility2200Code12114;

	public static readonly HResult Facility2200Code12128;

	public static readonly HResult Facility2200Code12129;

	public static readonly HResult Facility2200Code12130;

	public static readonly HResult Facility2200Code12131;

	public static readonly HResult Facility2200Code12144;

	public static readonly HResult Facility2200Code12145;

	public static readonly HResult Facility2200Code12146;

	public static readonly HResult Facility2200Code12147;

	public static readonly HResult Facility2200Code12160;

	public static readonly HResult Facility2200Code12161;

	public static readonly HResult Facility2200Code12170;

	public static readonly HResult Facility2200Code12171;

	public static readonly HResult Facility2200Code12172;

	public static readonly HResult Facility2200Code12173;

	public static readonly HResult Facility2200Code12174;

	public static readonly HResult Facility2200Code12175;

	public static readonly HResult Facility2200Code12176;

	public static readonly HResult Facility2200Code12177;

	public static readonly HResult Facility2200Code12178;

	public static readonly HResult Facility2200Code12179;

	public HResult(uint value)
	{
		_value = value;
	}

	/// <summary>
	/// Reinterprets the bits rather than converting the number, so -1 is stored as 0xFFFFFFFF.
	/// </summary>
	public HResult(int value)
	{
		_value = (uint)value;
	}

	public static explicit operator int(HResult hr)
	{
		// Reinterprets the bits back, so a stored 0x80000000 comes out as int.MinValue.
		return (int)hr._value;
	}

	public static HResult MakeHResult(bool isError, Facility facility, int code)
	{
		// Error bit 31, facility shifted into bits 16 and up, code in the low bits; for example
		// isError true, facility 3, code 10 gives 0x8003000A. The code is ORed in unmasked, so
		// callers must keep it within 0 to 0xFFFF or it overwrites facility and flag bits.
		return new HResult((uint)(isError ? Int32.MinValue : 0) | (uint)(int)facility << 16 | (uint)code);
	}

	public Facility Facility()
	{
		return FacilityFromValue((int)_value);
	}

	public static Facility FacilityFromValue(int value)
	{
		// The shift moves bits 16 and up down, and the mask keeps 13 of them, so the sign bit
		// never leaks into the facility; 0x8003000A gives 3.
		return (Facility)((value >> 16) & 0x1FFF);
	}

	public int Code()
	{
		return CodeFromValue((int)_value);
	}

	public static int CodeFromValue(int value)
	{
		// Keeps only the low 16 bits; 0x8003000A gives 10.
		return value & 0xFFFF;
	}

	public override string ToString()
	{
		// Scans by reflection on every call and returns the first public static HResult field with
		// an equal value, so which alias name wins depends on the order GetFields reports.
		foreach (FieldInfo field in typeof(HResult).GetFields(BindingFlags.Static | BindingFlags.Public))
		{
			if (field.FieldType == typeof(HResult))
			{
				HResult hr = (HResult)field.GetValue(null);
				if (hr == this)
				{
					return field.Name;
				}
			}
		}
		// Only Win32-facility codes try the ErrorInfo table, converting each public static
		// ErrorInfo field to HResult and comparing values.
		if (Facility() == global::Facility.Win32)
		{
			foreach (FieldInfo field2 in typeof(ErrorInfo).GetFields(BindingFlags.Static | BindingFlags.Public))
			{
				if (field2.FieldType == typeof(ErrorInfo))
				{
					ErrorInfo errorInfo = (ErrorInfo)field2.GetValue(null);
					if ((HResult)errorInfo == this)
					{
						return string.Concat((string)ResourceStrings.kmpY5abBdr(34510), field2.Name, (string)ResourceStrings.kmpY5abBdr(5680));
					}
				}
			}
		}
		// With no named match, the raw unsigned value is formatted with the invariant culture, so
		// the text does not change with the user's locale.
		return string.Format(CultureInfo.InvariantCulture, (string)ResourceStrings.kmpY5abBdr(34552), new object[1] { _value });
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		// Unboxing a value that is not an HResult throws InvalidCastException, which is turned
		// into false instead of being passed to the caller.
		try
		{
			return ((HResult)obj)._value == _value;
		}
		catch (InvalidCastException)
		{
			return false;
		}
	}

	public override int GetHashCode()
	{
		// Hashes the same raw value that Equals and == compare, keeping hashing consistent with
		// equality.
		return _value.GetHashCode();
	}

	public static bool operator ==(HResult left, HResult right)
	{
		return left._value == right._value;
	}

	public static bool operator !=(HResult left, HResult right)
	{
		return !(left == right);
	}

	public bool IsSuccess()
	{
		// Success means the sign bit is clear, so SFalse (1) counts as success as well as Ok.
		return (int)_value >= 0;
	}

	public bool IsFailure()
	{
		return (int)_value < 0;
	}

	public void ThrowIfFailed()
	{
		ThrowWithMessage(null);
	}

	/// <summary>
	/// Success codes return at once. For failures an empty or null message falls back to ToString.
	/// </summary>
	public void ThrowWithMessage(string message)
	{
		if (!IsFailure())
		{
			return;
		}
		if (string.IsNullOrEmpty(message))
		{
			message = ToString();
		}
		// The IntPtr(-1) argument tells the marshaller to ignore the thread's current error-info
		// object, so the exception depends only on this code.
		Exception ex = Marshal.GetExceptionForHR((int)_value, new IntPtr(-1));
		// A plain COMException means the code had no more specific mapping; Win32-facility codes
		// become a Win32Exception built from the low 16-bit code, and all others a COMException
		// keeping the full value.
		if (ex.GetType() == typeof(COMException))
		{
			if (Facility() != global::Facility.Win32)
			{
				ex = new COMException(message, (int)_value);
			}
			else
			{
				ex = new Win32Exception(Code(), message);
			}
		}
		else
		{
			// For a mapped exception type, a new instance is built through a single-string
			// constructor so it carries the message; if the type has none, the mapped exception is
			// thrown without the message.
			ConstructorInfo constructor = ex.GetType().GetConstructor(new Type[1] { typeof(string) });
			if (constructor != null)
			{
				ex = constructor.Invoke(new object[1] { message }) as Exception;
			}
		}
		throw ex;
	}

	/// <summary>
	/// Converts the result of ErrorInfo.uIHgrirWWp to HResult and throws only if that value is a
	/// failure.
	/// </summary>
	public static void ThrowLastError()
	{
		((HResult)ErrorInfo.uIHgrirWWp()).ThrowIfFailed();
	}

	static HResult()
	{
		Ok = new HResult(0);
		SFalse = new HResult(1);
		Hr2147483658 = new HResult(2147483658u);
		NotImplemented = new HResult(2147500033u);
		NoInterface = new HResult(2147500034u);
		NullPointer = new HResult(2147500035u);
		Abort = new HResult(2147500036u);
		Fail = new HResult(2147500037u);
		Hr2147549183 = new HResult(2147549183u);
		Hr2147680257 = new HResult(2147680257u);
		Hr2147745795 = new HResult(2147745795u);
		Hr2147745892 = new HResult(2147745892u);
		Hr2147745897 = new HResult(2147745897u);
		Hr2147745898 = new HResult(2147745898u);
		Hr2147745899 = new HResult(2147745899u);
		Hr2147746132 = new HResult(2147746132u);
		Hr2147749635 = new HResult(2147749635u);
		Hr2147749636 = new HResult(2147749636u);
		Hr2147749637 = new HResult(2147749637u);
		AccessDenied = new HResult(2147942405u);
		OutOfMemory = new HResult(2147942414u);
		InvalidArgument = new HResult(2147942487u);
		Hr2147942934 = new HResult(2147942934u);
		Hr2148734498 = new HResult(2148734498u);
		Hr3222072867 = new HResult(3222072867u);
		Hr3222072877 = new HResult(3222072877u);
		// These aliases read fields assigned just above, so they must stay after those assignments
		// or they would copy default zero values.
		Fail2 = Fail;
		InvalidArgument2 = InvalidArgument;
		OutOfMemory2 = OutOfMemory;
		NotImplemented2 = NotImplemented;
		Abort2 = Abort;
		AccessDenied2 = AccessDenied;
		Hr2147942934Alias = Hr2147942934;
		Facility2200Code12036 = MakeHResult(true, global::Facility.WinCodec, 12036);
		Facility2200Code12037 = MakeHResult(true, global::Facility.WinCodec, 12037);
		Facility2200Code12039 = MakeHResult(true, global::Facility.WinCodec, 12039);
		Facility2200Code12043 = MakeHResult(true, global::Facility.WinCodec, 12043);
		Facility2200Code12044 = MakeHResult(true, global::Facility.WinCodec, 12044);
		Facility2200Code12045 = MakeHResult(true, global::Facility.WinCodec, 12045);
		Facility2200Code12096 = MakeHResult(true, global::Facility.WinCodec, 12096);
		Facility2200Code12097 = MakeHResult(true, global::Facility.WinCodec, 12097);
		Facility2200Code12098 = MakeHResult(true, global::Facility.WinCodec, 12098);
		Facility2200Code12099 = MakeHResult(true, global::Facility.WinCodec, 12099);
		Facility2200Code12100 = MakeHResult(true, global::Facility.WinCodec, 12100);
		Facility2200Code12101 = MakeHResult(true, global::Facility.WinCodec, 12101);
		Facility2200Code12102 = MakeHResult(true, global::Facility.WinCodec, 12102);
		Facility2200Code12104 = MakeHResult(true, global::Facility.WinCodec, 12104);
		Facility2200Code12105 = MakeHResult(true, global::Facility.WinCodec, 12105);
		Facility2200Code12112 = MakeHResult(true, global::Facility.WinCodec, 12112);
		Facility2200Code12113 = MakeHResult(true, global::Facility.WinCodec, 12113);
		Facility2200Code12114 = MakeHResult(true, global::Facility.WinCodec, 12114);
		Facility2200Code12128 = MakeHResult(true, global::Facility.WinCodec, 12128);
		Facility2200Code12129 = MakeHResult(true, global::Facility.WinCodec, 12129);
		Facility2200Code12130 = MakeHResult(true, global::Facility.WinCodec, 12130);
		Facility2200Code12131 = MakeHResult(true, global::Facility.WinCodec, 12131);
		Facility2200Code12144 = MakeHResult(true, global::Facility.WinCodec, 12144);
		Facility2200Code12145 = MakeHResult(true, global::Facility.WinCodec, 12145);
		Facility2200Code12146 = MakeHResult(true, global::Facility.WinCodec, 12146);
		Facility2200Code12147 = MakeHResult(true, global::Facility.WinCodec, 12147);
		Facility2200Code12160 = MakeHResult(true, global::Facility.WinCodec, 12160);
		Facility2200Code12161 = MakeHResult(true, global::Facility.WinCodec, 12161);
		Facility2200Code12170 = MakeHResult(true, global::Facility.WinCodec, 12170);
		Facility2200Code12171 = MakeHResult(true, global::Facility.WinCodec, 12171);
		Facility2200Code12172 = MakeHResult(true, global::Facility.WinCodec, 12172);
		Facility2200Code12173 = MakeHResult(true, global::Facility.WinCodec, 12173);
		Facility2200Code12174 = MakeHResult(true, global::Facility.WinCodec, 12174);
		Facility2200Code12175 = MakeHResult(true, global::Facility.WinCodec, 12175);
		Facility2200Code12176 = MakeHResult(true, global::Facility.WinCodec, 12176);
		Facility2200Code12177 = MakeHResult(true, global::Facility.WinCodec, 12177);
		Facility2200Code12178 = MakeHResult(true, global::Facility.WinCodec, 12178);
		Facility2200Code12179 = MakeHResult(true, global::Facility.WinCodec, 12179);
	}
}
