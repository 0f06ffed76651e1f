using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Vhy1jdqPMUGY8EviBx;
using qAEAYEsKnLtRlJkeE9;

namespace ErrorCodes
{
    [StructLayout(LayoutKind.Explicit)]
    internal partial struct Win32Error
    {
        [FieldOffset(0)] private readonly int code;

        /// <summary>
        /// Zero is the success value; it converts to a zero result, not a failure.
        /// </summary>
        public static readonly Win32Error Zero = new Win32Error(0);
        public static readonly Win32Error One = new Win32Error(1);
        public static readonly Win32Error Two = new Win32Error(2);
        public static readonly Win32Error Three = new Win32Error(3);
        public static readonly Win32Error Four = new Win32Error(4);

        public static readonly Win32Error Five = new Win32Error(5);
        public static readonly Win32Error Six = new Win32Error(6);
        public static readonly Win32Error Fourteen = new Win32Error(14);
        public static readonly Win32Error Eighteen = new Win32Error(18);
        public static readonly Win32Error ThirtyTwo = new Win32Error(32);

        public static readonly Win32Error Code87 = new Win32Error(87);
        public static readonly Win32Error Code122 = new Win32Error(122);
        public static readonly Win32Error Code215 = new Win32Error(215);
        public static readonly Win32Error Code1018 = new Win32Error(1018);
        public static readonly Win32Error Code1168 = new Win32Error(1168);

        public static readonly Win32Error Code1169 = new Win32Error(1169);
        public static readonly Win32Error Code1200 = new Win32Error(1200);
        public static readonly Win32Error Code1223 = new Win32Error(1223);
        public static readonly Win32Error Code1407 = new Win32Error(1407);
        public static readonly Win32Error Code1410 = new Win32Error(1410);

        public static readonly Win32Error Code1804 = new Win32Error(1804);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static explicit operator SFcaYT1oHpOdHyq70M(Win32Error a)
        {
            // Zero and negative values already hold the result form, so they pass through as the
            // same 32 bits; zero stays zero.
            if (a.code <= 0)
            {
                return new SFcaYT1oHpOdHyq70M((uint) a.code);
            }

            // A positive code becomes a failure result in the Win32 facility built from its low 16
            // bits; 5 maps through the same path as 0x80070005.
            return SFcaYT1oHpOdHyq70M.obQfSgbbo1(true, zpn5VNEq9B9XDvm5oh.Win32, a.code & 0xFFFF);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SFcaYT1oHpOdHyq70M ToSystemError()
        {
            return (SFcaYT1oHpOdHyq70M) this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Win32Error CaptureLast()
        {
            return new Win32Error(ReadLastError());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Boolean Equals(Object a)
        {
            // Null never equals a value type.
            if (a == null)
            {
                return false;
            }

            Boolean c;
            try
            {
                // An unboxing cast of any other type throws, so a non-matching object compares
                // unequal instead of failing.
                c = ((Win32Error) a).code == this.code;
            }
            catch (InvalidCastException)
            {
                c = false;
            }

            return c;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Int32 GetHashCode()
        {
            // Hashes the raw code so equal codes hash alike, matching Equals.
            Int32 a = code;
            return a.GetHashCode();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Boolean operator ==(Win32Error a, Win32Error b)
        {
            return a.code == b.code;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Boolean operator !=(Win32Error a, Win32Error b)
        {
            // Goes through AreEqual, which calls ==, so both operators always agree.
            return !AreEqual(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 ReadLastError()
        {
            // Reads the last error that an interop call marked SetLastError left on this thread;
            // call it right after that call, before any other interop can overwrite it.
            return Marshal.GetLastWin32Error();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean AreEqual(Win32Error a, Win32Error b)
        {
            return a == b;
        }
    }
}
