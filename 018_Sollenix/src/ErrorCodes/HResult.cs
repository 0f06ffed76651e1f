/*
 * Wraps a 32-bit COM-style status code as a value type: a sign bit for failure, a 13-bit facility
 * field above a 16-bit code, and named static instances filled in by the static constructor.
 * Equality compares only the raw bits, so aliases assigned from another field compare equal to it.
 * ToString finds a name by reflecting over the static fields, falling back to hex. ThrowIfFailed
 * and ThrowLastError turn a failing value into a .NET exception whose message is either the
 * caller's text or that name.
 */
using ErrorCodes;
using System;

namespace ErrorCodes
{
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
	internal struct HResult
	{
		/// <summary>
		/// The only field, at offset 0, so an instance is exactly the 32-bit code.
		/// </summary>
		[global::System.Runtime.InteropServices.FieldOffset(0)]
		private readonly uint value;

		public static readonly HResult Ok;

		public static readonly HResult False;

		public static readonly HResult Pending;

		public static readonly HResult NotImplemented;

		public static readonly HResult NoInterface;

		public static readonly HResult InvalidPointer;

		public static readonly HResult Abort;

		public static readonly HResult Fail;

		public static readonly HResult Unexpected;

		public static readonly HResult StorageInvalidFunction;

		public static readonly HResult AdviseNotSupported;

		public static readonly HResult InvalidFormat;

		public static readonly HResult InvalidTymed;

		public static readonly HResult InvalidClipboardFormat;

		public static readonly HResult InvalidAspect;

		public static readonly HResult ClassNotRegistered;

		public static readonly HResult InterfaceError1;

		public static readonly HResult InterfaceError2;

		public static readonly HResult InterfaceError3;

		public static readonly HResult AccessDenied;

		public static readonly HResult OutOfMemory;

		public static readonly HResult InvalidArgument;

		public static readonly HResult ArithmeticOverflow;

		public static readonly HResult ObjectDisposed;

		public static readonly HResult XmlGreaterThanExpected;

		public static readonly HResult XmlSyntaxError;

		/// <summary>
		/// The fields from here to Arithmetic are aliases assigned from earlier fields in the
		/// static constructor, so they share those bit patterns.
		/// </summary>
		public static readonly HResult Unsuccessful;

		public static readonly HResult Argument;

		public static readonly HResult NoMemory;

		public static readonly HResult NoImplementation;

		public static readonly HResult Aborted;

		public static readonly HResult UnauthorizedAccess;

		public static readonly HResult Arithmetic;

		/// <summary>
		/// Each NetworkError field is built by Make with the failure bit set and the Network
		/// facility, and its Code equals the number in its name.
		/// </summary>
		public static readonly HResult NetworkError12036;

		public static readonly HResult NetworkError12037;

		public static readonly HResult NetworkError12039;

		public static readonly HResult NetworkError12043;

		public static readonly HResult NetworkError12044;

		public static readonly HResult NetworkError12045;

		public static readonly HResult NetworkError12096;

		public static readonly HResult NetworkError12097;

		public static readonly HResult NetworkError12098;

		public static readonly HResult NetworkError12099;

		public static readonly HResult NetworkError12100;

		public static readonly HResult NetworkError12101;

		public static readonly HResult NetworkError12102;

		public static readonly HResult NetworkError12104;

		public static readonly HResult NetworkError12105;

		public static readonly HResult NetworkError12112;

		public static readonly HResult NetworkError12113;

		public static readonly HResult NetworkError12114;

		public static readonly HResult NetworkError12128;

		public static readonly HResult NetworkError12129;

		public static readonly HResult NetworkError12130;

		public static readonly HResult NetworkError12131;

		public static readonly HResult NetworkError12144;

		public static readonly HResult NetworkError12145;

		public static readonly HResult NetworkError12146;

		public static readonly HResult NetworkError12147;

		public static readonly HResult NetworkError12160;

		public static readonly HResult NetworkError12161;

		public static readonly HResult NetworkError12170;

		public static readonly HResult NetworkError12171;

		public static readonly HResult NetworkError12172;

		public static readonly HResult NetworkError12173;

		public static readonly HResult NetworkError12174;

		public static readonly HResult NetworkError12175;

		public static readonly HResult NetworkError12176;

		public static readonly HResult NetworkError12177;

		public static readonly HResult NetworkError12178;

		public static readonly HResult NetworkError12179;

		#region Constructors and Destructors

		public HResult(uint a)
		{
			value = a;
		}

		/// <summary>
		/// Keeps the bit pattern rather than the numeric value, so new HResult(-2147467259) equals
		/// Fail (0x80004005).
		/// </summary>
		public HResult(int a)
		{
			value = (uint)a;
		}

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// Reinterprets the bits as signed: 0x80004005 becomes -2147467259, so failures come out
		/// negative.
		/// </summary>
		public static explicit operator int(HResult a)
		{
			return (int)a.value;
		}

		/// <summary>
		/// Sets the top bit when a is true, puts the facility's enum value at bit 16 and ORs in d.
		/// d is not masked, so a negative d or one above 0xFFFF also sets facility and sign bits.
		/// For example, d = 12036 fills the low 16 bits with 0x2F04.
		/// </summary>
		public static HResult Make(bool a, ErrorFacilities.Facility b, int d)
		{
			return new HResult((uint)(a ? int.MinValue : 0) | ((uint)(int)b << 16) | (uint)d);
		}

		public ErrorFacilities.Facility Facility
		{
			get { return GetFacility((int)value); }
		}

		public static ErrorFacilities.Facility GetFacility(int a)
		{
			// The signed shift sign-extends failures, and masking with 8191 keeps only 13 bits, so
			// 0x80070005 yields facility field 7 with the sign bits dropped.
			return (ErrorFacilities.Facility)((a >> 16) & 8191);
		}

		public int Code
		{
			get { return GetCode((int)value); }
		}

		public static int GetCode(int a)
		{
			// Keeps the low 16 bits: 0x80070057 gives 0x57, which is 87.
			return a & ushort.MaxValue;
		}

		/// <summary>
		/// Aliases share values with other fields, so the name returned is whichever matching field
		/// GetFields lists first, and reflection does not promise an order.
		/// </summary>
		public override string ToString()
		{
			var d = typeof(HResult).GetFields(global::System.Reflection.BindingFlags.Static | global::System.Reflection.BindingFlags.Public);
			var b = 0;
			while (b < d.Length)
			{
				var a = d[b];
				if (a.FieldType == typeof(HResult))
				{
					if ((HResult)a.GetValue(null) == this)
						return a.Name;
				}

				b++;
			}

			// Only Win32-facility values get a second lookup among the ErrorInfoProvider fields,
			// each converted to HResult for the comparison.
			if (Facility == ErrorFacilities.Facility.Win32)
			{
				d = typeof(ErrorInfoSupport.ErrorInfoProvider).GetFields(global::System.Reflection.BindingFlags.Static | global::System.Reflection.BindingFlags.Public);
				b = 0;
				while (b < d.Length)
				{
					var a = d[b];
					if (a.FieldType == typeof(ErrorInfoSupport.ErrorInfoProvider))
					{
						if ((HResult)(ErrorInfoSupport.ErrorInfoProvider)a.GetValue(null) == this)
							return "HRESULT_FROM_WIN32(" + a.Name + ")";
					}

					b++;
				}
			}

			// Unnamed values print as eight uppercase hex digits, e.g. 0x80001234.
			return string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "0x{0:X8}", value);
		}

		public override bool Equals(object a)
		{
			try
			{
				// The unboxing cast throws InvalidCastException for any boxed type other than
				// HResult, which the catch turns into false. A null argument also gives false.
				return a != null && ((HResult)a).value == value;
			}
			catch (global::System.InvalidCastException)
			{
				return false;
			}
		}

		/// <summary>
		/// Hashes the same raw bits that == compares, keeping hashing consistent with equality.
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

		public bool Succeeded
		{
			// Only the sign bit decides success, so False (1) and any other non-negative value
			// count as succeeded.
			get { return (int)value >= 0; }
		}

		public bool Failed
		{
			get { return (int)value < 0; }
		}

		public void ThrowIfFailed()
		{
			ThrowIfFailed(null);
		}

		/// <summary>
		/// Returns without doing anything for non-failing values, so calling it after every
		/// operation is harmless.
		/// </summary>
		public void ThrowIfFailed(string a)
		{
			if (!Failed)
				return;

			// With no caller text, the message becomes the field name or hex string from ToString.
			if (string.IsNullOrEmpty(a))
				a = ToString();

			// Passing -1 as the error-info pointer makes the runtime ignore any per-thread error
			// information, so the mapping depends only on the code.
			var b = global::System.Runtime.InteropServices.Marshal.GetExceptionForHR((int)value, new global::System.IntPtr(-1));
			// A plain COMException means the runtime had no more specific exception type for this
			// code. Win32-facility codes are then rethrown as Win32Exception carrying the low
			// 16-bit Code, and everything else as COMException keeping the full value.
			if (b.GetType() == typeof(global::System.Runtime.InteropServices.COMException))
			{
				if (Facility != ErrorFacilities.Facility.Win32)
					b = new global::System.Runtime.InteropServices.COMException(a, (int)value);
				else
					b = new global::System.ComponentModel.Win32Exception(Code, a);
			}
			else
			{
				// A specific mapped type is rebuilt through its single-string constructor so the
				// chosen message replaces the default one. If no such constructor exists, the
				// runtime's exception is thrown unchanged.
				var e = b.GetType().GetConstructor(new global::System.Type[] { typeof(string) });
				if (e != null)
					b = e.Invoke(new object[] { a }) as global::System.Exception;
			}

			throw b;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Converts the ErrorInfoProvider call's result to HResult and throws only if it is a
		/// failure.
		/// </summary>
		public static void ThrowLastError()
		{
			((HResult)ErrorInfoSupport.ErrorInfoProvider.av1QCPck9n()).ThrowIfFailed();
		}

		/// <summary>
		/// Aliases are assigned after their source fields because static readonly fields start as
		/// zero, and copying one before it is set would give Ok.
		/// </summary>
		static HResult()
		{
			Ok = new HResult(0);
			False = new HResult(1);
			Pending = new HResult(0x8000000Au);
			NotImplemented = new HResult(0x80004001u);
			NoInterface = new HResult(0x80004002u);
			InvalidPointer = new HResult(0x80004003u);
			Abort = new HResult(0x80004004u);
			Fail = new HResult(0x80004005u);
			Unexpected = new HResult(0x8000FFFFu);
			StorageInvalidFunction = new HResult(0x80030001u);
			AdviseNotSupported = new HResult(0x80040003u);
			InvalidFormat = new HResult(0x80040064u);
			InvalidTymed = new HResult(0x80040069u);
			InvalidClipboardFormat = new HResult(0x8004006Au);
			InvalidAspect = new HResult(0x8004006Bu);
			ClassNotRegistered = new HResult(0x80040154u);
			InterfaceError1 = new HResult(0x80040F03u);
			InterfaceError2 = new HResult(0x80040F04u);
			InterfaceError3 = new HResult(0x80040F05u);
			AccessDenied = new HResult(0x80070005u);
			OutOfMemory = new HResult(0x8007000Eu);
			InvalidArgument = new HResult(0x80070057u);
			ArithmeticOverflow = new HResult(0x80070216u);
			ObjectDisposed = new HResult(0x80131622u);
			XmlGreaterThanExpected = new HResult(0xC00CEE23u);
			XmlSyntaxError = new HResult(0xC00CEE2Du);
			Unsuccessful = Fail;
			Argument = InvalidArgument;
			NoMemory = OutOfMemory;
			NoImplementation = NotImplemented;
			Aborted = Abort;
			UnauthorizedAccess = AccessDenied;
			Arithmetic = ArithmeticOverflow;
			// Each network code is computed through Make rather than written as hex, so changing
			// the Network enum value updates all of them.
			NetworkError12036 = Make(true, ErrorFacilities.Facility.Network, 12036);
			NetworkError12037 = Make(true, ErrorFacilities.Facility.Network, 12037);
			NetworkError12039 = Make(true, ErrorFacilities.Facility.Network, 12039);
			NetworkError12043 = Make(true, ErrorFacilities.Facility.Network, 12043);
			NetworkError12044 = Make(true, ErrorFacilities.Facility.Network, 12044);
			NetworkError12045 = Make(true, ErrorFacilities.Facility.Network, 12045);
			NetworkError12096 = Make(true, ErrorFacilities.Facility.Network, 12096);
			NetworkError12097 = Make(true, ErrorFacilities.Facility.Network, 12097);
			NetworkError12098 = Make(true, ErrorFacilities.Facility.Network, 12098);
			NetworkError12099 = Make(true, ErrorFacilities.Facility.Network, 12099);
			NetworkError12100 = Make(true, ErrorFacilities.Facility.Network, 12100);
			NetworkError12101 = Make(true, ErrorFacilities.Facility.Network, 12101);
			NetworkError12102 = Make(true, ErrorFacilities.Facility.Network, 12102);
			NetworkError12104 = Make(true, ErrorFacilities.Facility.Network, 12104);
			NetworkError12105 = Make(true, ErrorFacilities.Facility.Network, 12105);
			NetworkError12112 = Make(true, ErrorFacilities.Facility.Network, 12112);
			NetworkError12113 = Make(true, ErrorFacilities.Facility.Network, 12113);
			NetworkError12114 = Make(true, ErrorFacilities.Facility.Network, 12114);
			NetworkError12128 = Make(true, ErrorFacilities.Facility.Network, 12128);
			NetworkError12129 = Make(true, ErrorFacilities.Facility.Network, 12129);
			NetworkError12130 = Make(true, ErrorFacilities.Facility.Network, 12130);
			NetworkError12131 = Make(true, ErrorFacilities.Facility.Network, 12131);
			NetworkError12144 = Make(true, ErrorFacilities.Facility.Network, 12144);
			NetworkError12145 = Make(true, ErrorFacilities.Facility.Network, 12145);
			NetworkError12146 = Make(true, ErrorFacilities.Facility.Network, 12146);
			NetworkError12147 = Make(true, ErrorFacilities.Facility.Network, 12147);
			NetworkError12160 = Make(true, ErrorFacilities.Facility.Network, 12160);
			NetworkError12161 = Make(true, ErrorFacilities.Facility.Network, 12161);
			NetworkError12170 = Make(true, ErrorFacilities.Facility.Network, 12170);
			NetworkError12171 = Make(true, ErrorFacilities.Facility.Network, 12171);
			NetworkError12172 = Make(true, ErrorFacilities.Facility.Network, 12172);
			NetworkError12173 = Make(true, ErrorFacilities.Facility.Network, 12173);
			NetworkError12174 = Make(true, ErrorFacilities.Facility.Network, 12174);
			NetworkError12175 = Make(true, ErrorFacilities.Facility.Network, 12175);
			NetworkError12176 = Make(true, ErrorFacilities.Facility.Network, 12176);
			NetworkError12177 = Make(true, ErrorFacilities.Facility.Network, 12177);
			NetworkError12178 = Make(true, ErrorFacilities.Facility.Network, 12178);
			NetworkError12179 = Make(true, ErrorFacilities.Facility.Network, 12179);
		}

		#endregion
	}
}
