/*
 * Wraps a 32-bit result code in a value type: the top bit marks failure, bits 16–28 hold a
 * facility and the low 16 bits hold a code. FromParts packs these parts, and Facility and Code
 * unpack them. A set of named static instances, filled in by the static constructor, gives
 * ToString its names through reflection. If none matches, ToString tries ErrorHolder names for
 * Win32-facility values and then a resource format string applied to the raw value. Throw,
 * ThrowWithMessage and ThrowCurrent turn a failing value into a .NET exception through
 * Marshal.GetExceptionForHR, and success values never throw.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HResultCodes
{
    /// <summary>
    /// Explicit layout with one uint at offset 0 makes the struct exactly four bytes. Its default
    /// value is 0, which compares equal to Ok.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct HResult
    {
        /// <summary>
        /// The only instance state. Every comparison, hash and extraction reads this field, so two
        /// instances with the same bits are interchangeable.
        /// </summary>
        [FieldOffset(0)]
        private readonly uint value;

        /// <summary>
        /// These fields are read-only, and the static constructor gives them their values. ToString
        /// finds their names by scanning every public static field of type HResult.
        /// </summary>
        public static readonly HResult Ok;
        public static readonly HResult One;
        public static readonly HResult Pending;
        public static readonly HResult NotImplemented;
        public static readonly HResult NoInterface;
        public static readonly HResult NullPointer;
        public static readonly HResult Aborted;
        public static readonly HResult Fail;
        public static readonly HResult Unexpected;
        public static readonly HResult StorageInvalidFunction;
        public static readonly HResult PathNotFound;
        /// <summary>
        /// Fields named CodeNNN carry their own unsigned decimal value in the name, so ToString
        /// prints that number for them.
        /// </summary>
        public static readonly HResult Code2147745892;
        public static readonly HResult Code2147745897;
        public static readonly HResult Code2147745898;
        public static readonly HResult Code2147745899;
        public static readonly HResult Code2147746132;
        public static readonly HResult Code2147749635;
        public static readonly HResult Code2147749636;
        public static readonly HResult Code2147749637;
        public static readonly HResult AccessDenied;
        public static readonly HResult OutOfMemory;
        public static readonly HResult InvalidArgument;
        public static readonly HResult Code2147942934;
        public static readonly HResult Code2148734498;
        public static readonly HResult Code3222072867;
        public static readonly HResult Code3222072877;
        /// <summary>
        /// The Default fields copy values already held by other fields. When a value has two names,
        /// which one ToString returns depends on the order in which reflection lists the fields.
        /// </summary>
        public static readonly HResult DefaultFail;
        public static readonly HResult DefaultInvalidArgument;
        public static readonly HResult DefaultOutOfMemory;
        public static readonly HResult DefaultNotImplemented;
        public static readonly HResult DefaultAborted;
        public static readonly HResult DefaultAccessDenied;
        public static readonly HResult DefaultCode2147942934;
        /// <summary>
        /// This group is built with FromParts, with the failure bit set and the Internet facility,
        /// so each value is 0x80000000 | (facility &lt;&lt; 16) | code.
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

        /// <summary>
        /// Stores the bits unchanged. HResult.Ok is the same as new HResult(0u).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HResult(uint a)
        {
            value = a;
        }

        /// <summary>
        /// Reinterprets the signed bits, so new HResult(-1) holds 0xFFFFFFFF. Any negative argument
        /// yields a failing value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HResult(int a)
        {
            value = (uint)a;
        }

        /// <summary>
        /// Reinterprets the stored bits as signed. Any value at or above 0x80000000 comes back
        /// negative, which is what Failed tests.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static explicit operator int(HResult a)
        {
            return (int)a.value;
        }

        /// <summary>
        /// Packs the parts as sign | facility &lt;&lt; 16 | code, where true sets bit 31 through
        /// int.MinValue. Example: (true, facility 7, 5) gives 0x80000000 | 0x00070000 | 5 =
        /// 0x80070005. The code d is ORed in without a mask, so a value above 0xFFFF, or a negative
        /// one, overwrites the facility and sign bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HResult FromParts(bool a, Facility b, int d)
        {
            return new HResult((uint)(a ? int.MinValue : 0) | (uint)(int)b << 16 | (uint)d);
        }

        /// <summary>
        /// Runs the stored bits through ExtractFacility after a signed cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Facility Facility()
        {
            return ExtractFacility((int)value);
        }

        /// <summary>
        /// The shift is arithmetic, so a failing value fills the high bits with ones. The 0x1FFF
        /// mask then keeps only bits 16–28. Example: 0x80070005 &gt;&gt; 16 is 0xFFFF8007, and
        /// masking leaves 7.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Facility ExtractFacility(int a)
        {
            return (global::Facility)(a >> 16 & 0x1FFF);
        }

        /// <summary>
        /// Returns the low 16 bits of the stored value. Example: 0x80070005 gives 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Code()
        {
            return ExtractCode((int)value);
        }

        /// <summary>
        /// This mask drops the facility and sign bits. The result is always in 0..65535, even for
        /// negative input.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ExtractCode(int a)
        {
            return a & 0xFFFF;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Reads every public static HResult field through reflection on each call. The first
            // field whose value matches supplies the name, so adding a field here makes ToString
            // return its name.
            foreach (FieldInfo field in typeof(HResult).GetFields(BindingFlags.Static | BindingFlags.Public))
            {
                if (field.FieldType == typeof(HResult) && (HResult)field.GetValue(null) == this)
                {
                    return field.Name;
                }
            }
            // This fallback runs only for values whose facility is Win32. It looks for a matching
            // ErrorHolder field and wraps that name between two resource strings.
            if (Facility() == global::Facility.Win32)
            {
                foreach (FieldInfo field in typeof(ErrorHolder).GetFields(BindingFlags.Static | BindingFlags.Public))
                {
                    // Each ErrorHolder field is converted to HResult before the comparison, so the
                    // match uses the converted bits, not the ErrorHolder value itself.
                    if (field.FieldType == typeof(ErrorHolder) && (HResult)(ErrorHolder)field.GetValue(null) == this)
                    {
                        return GetResourceString(35780) + field.Name + GetResourceString(6978);
                    }
                }
            }
            // This is the last resort for unnamed values. The invariant culture keeps the
            // formatted number the same on every machine.
            return string.Format(CultureInfo.InvariantCulture, GetResourceString(35822), value);
        }

        /// <summary>
        /// Returns true only when the argument is a boxed HResult with the same bits. A boxed int
        /// or uint with an equal value returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object a)
        {
            if (!(a is HResult))
            {
                return false;
            }
            return ((HResult)a).value == value;
        }

        /// <summary>
        /// Hashes the same field that equality compares, so equal instances always hash alike.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(HResult a, HResult b)
        {
            return a.value == b.value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(HResult a, HResult b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Success is any value whose signed form is not negative, so One and Pending-style codes
        /// without bit 31 also count as success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Succeeded()
        {
            return (int)value >= 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Failed()
        {
            return (int)value < 0;
        }

        /// <summary>
        /// Throws only if the value is failing, and uses the ToString name as the message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Throw()
        {
            ThrowWithMessage(null);
        }

        /// <summary>
        /// Returns without doing anything for success values. A null or empty message is replaced
        /// with ToString, so the thrown exception always carries a name or a formatted code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ThrowWithMessage(string a)
        {
            if (!Failed())
            {
                return;
            }
            if (string.IsNullOrEmpty(a))
            {
                a = ToString();
            }
            // Passing IntPtr(-1) as the error-info pointer makes the mapping use the code alone
            // and ignore the thread's current error info.
            Exception ex = Marshal.GetExceptionForHR((int)value, new IntPtr(-1));
            // Only an exact COMException counts here, not a subclass. It means the runtime had no
            // more specific type for this code.
            if (ex.GetType() == typeof(COMException))
            {
                // A Win32-facility value becomes a Win32Exception built from the low 16-bit code.
                // Any other value becomes a COMException that keeps the full 32-bit value.
                if (Facility() != global::Facility.Win32)
                {
                    ex = new COMException(a, (int)value);
                }
                else
                {
                    ex = new Win32Exception(Code(), a);
                }
                throw ex;
            }
            // For a specific exception type such as one for out-of-memory, the same type is
            // rebuilt through its string constructor so it carries the message. A type without
            // that constructor is thrown as mapped, with its default message.
            ConstructorInfo constructor = ex.GetType().GetConstructor(new Type[] { typeof(string) });
            if (constructor != null)
            {
                ex = constructor.Invoke(new object[] { a }) as Exception;
            }
            throw ex;
        }

        /// <summary>
        /// Converts the value returned by ErrorHolder.IwZErL4BLf to HResult and throws it through
        /// Throw. Nothing is thrown if that value is a success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ThrowCurrent()
        {
            ((HResult)ErrorHolder.IwZErL4BLf()).Throw();
        }

        /// <summary>
        /// The fields are filled in declaration order. The Default assignments copy fields set
        /// above them, so those lines must stay after their sources, or they would copy 0 and turn
        /// into Ok.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static HResult()
        {
            Ok = new HResult(0);
            One = new HResult(1);
            Pending = new HResult(2147483658u);
            NotImplemented = new HResult(2147500033u);
            NoInterface = new HResult(2147500034u);
            NullPointer = new HResult(2147500035u);
            Aborted = new HResult(2147500036u);
            Fail = new HResult(2147500037u);
            Unexpected = new HResult(2147549183u);
            StorageInvalidFunction = new HResult(2147680257u);
            PathNotFound = new HResult(2147745795u);
            Code2147745892 = new HResult(2147745892u);
            Code2147745897 = new HResult(2147745897u);
            Code2147745898 = new HResult(2147745898u);
            Code2147745899 = new HResult(2147745899u);
            Code2147746132 = new HResult(2147746132u);
            Code2147749635 = new HResult(2147749635u);
            Code2147749636 = new HResult(2147749636u);
            Code2147749637 = new HResult(2147749637u);
            AccessDenied = new HResult(2147942405u);
            OutOfMemory = new HResult(2147942414u);
            InvalidArgument = new HResult(2147942487u);
            Code2147942934 = new HResult(2147942934u);
            Code2148734498 = new HResult(2148734498u);
            Code3222072867 = new HResult(3222072867u);
            Code3222072877 = new HResult(3222072877u);
            // These lines copy values rather than build new ones, so each Default field compares
            // equal to its source.
            DefaultFail = Fail;
            DefaultInvalidArgument = InvalidArgument;
            DefaultOutOfMemory = OutOfMemory;
            DefaultNotImplemented = NotImplemented;
            DefaultAborted = Aborted;
            DefaultAccessDenied = AccessDenied;
            DefaultCode2147942934 = Code2147942934;
            // FromParts runs here for each field, so an overflowing code would change that field's
            // facility bits.
            Facility2200Code12036 = FromParts(true, global::Facility.Internet, 12036);
            Facility2200Code12037 = FromParts(true, global::Facility.Internet, 12037);
            Facility2200Code12039 = FromParts(true, global::Facility.Internet, 12039);
            Facility2200Code12043 = FromParts(true, global::Facility.Internet, 12043);
            Facility2200Code12044 = FromParts(true, global::Facility.Internet, 12044);
            Facility2200Code12045 = FromParts(true, global::Facility.Internet, 12045);
            Facility2200Code12096 = FromParts(true, global::Facility.Internet, 12096);
            Facility2200Code12097 = FromParts(true, global::Facility.Internet, 12097);
            Facility2200Code12098 = FromParts(true, global::Facility.Internet, 12098);
            Facility2200Code12099 = FromParts(true, global::Facility.Internet, 12099);
            Facility2200Code12100 = FromParts(true, global::Facility.Internet, 12100);
            Facility2200Code12101 = FromParts(true, global::Facility.Internet, 12101);
            Facility2200Code12102 = FromParts(true, global::Facility.Internet, 12102);
            Facility2200Code12104 = FromParts(true, global::Facility.Internet, 12104);
            Facility2200Code12105 = FromParts(true, global::Facility.Internet, 12105);
            Facility2200Code12112 = FromParts(true, global::Facility.Internet, 12112);
            Facility2200Code12113 = FromParts(true, global::Facility.Internet, 12113);
            Facility2200Code12114 = FromParts(true, global::Facility.Internet, 12114);
            Facility2200Code12128 = FromParts(true, global::Facility.Internet, 12128);
            Facility2200Code12129 = FromParts(true, global::Facility.Internet, 12129);
            Facility2200Code12130 = FromParts(true, global::Facility.Internet, 12130);
            Facility2200Code12131 = FromParts(true, global::Facility.Internet, 12131);
            Facility2200Code12144 = FromParts(true, global::Facility.Internet, 12144);
            Facility2200Code12145 = FromParts(true, global::Facility.Internet, 12145);
            Facility2200Code12146 = FromParts(true, global::Facility.Internet, 12146);
            Facility2200Code12147 = FromParts(true, global::Facility.Internet, 12147);
            Facility2200Code12160 = FromParts(true, global::Facility.Internet, 12160);
            Facility2200Code12161 = FromParts(true, global::Facility.Internet, 12161);
            Facility2200Code12170 = FromParts(true, global::Facility.Internet, 12170);
            Facility2200Code12171 = FromParts(true, global::Facility.Internet, 12171);
            Facility2200Code12172 = FromParts(true, global::Facility.Internet, 12172);
            Facility2200Code12173 = FromParts(true, global::Facility.Internet, 12173);
            Facility2200Code12174 = FromParts(true, global::Facility.Internet, 12174);
            Facility2200Code12175 = FromParts(true, global::Facility.Internet, 12175);
            Facility2200Code12176 = FromParts(true, global::Facility.Internet, 12176);
            Facility2200Code12177 = FromParts(true, global::Facility.Internet, 12177);
            Facility2200Code12178 = FromParts(true, global::Facility.Internet, 12178);
            Facility2200Code12179 = FromParts(true, global::Facility.Internet, 12179);
        }

        /// <summary>
        /// Looks up a text by numeric id through ResourceProvider and casts the result to string.
        /// ToString uses it for its wrapper and fallback format texts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetResourceString(int a)
        {
            return (string)ResourceProvider.ResourceStrings.pKQ4s5PcLy(a);
        }
    }
}
