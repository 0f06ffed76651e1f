/*
 * Debug-only checks that call Fail when a condition, equality, nullness, string, range, nullable
 * or thread-apartment check does not hold, and Fail stops in an attached debugger through
 * Debugger.Break. Every method carries Conditional("DEBUG"), so when DEBUG is not defined for the
 * calling code the compiler removes each call, including the evaluation of its arguments.
 * NoInlining keeps each check a separate call. Methods that take a delegate as object cast it to
 * the nested BoolCondition or VoidAction types. The class keeps no state.
 */
namespace Assertions
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Threading;

    /// <summary>
    /// Simple debug assertion support class.
    /// Methods default to being ignored for Release builds.
    /// </summary>
    internal static class DebugAssert
    {
        /// <summary>
        /// The argument must be a VoidAction, or the cast throws InvalidCastException before
        /// anything runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void ExecuteAction(object action)
        {
            ((VoidAction)action)();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        [Obsolete("Use Assert.AreEqual instead of Assert.Equals", false)]
        public static void AreEqualLegacy<T>(T first, T second)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AreEqual<T>(T expected, T actual)
        {
            // For a non-nullable value type this null test is false, so structs go straight to
            // expected.Equals(actual).
            if (expected == null)
            {
                // With a null expected, a null actual passes, and a non-null actual fails unless
                // its Equals(null) returns true; for example AreEqual<string>(null, "a") fails
                // because "a".Equals(null) is false.
                if (actual != null && !actual.Equals(expected))
                {
                    Fail();
                }
            }
            else if (!expected.Equals(actual))
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AreEqualLazy<T>(System.Func<T> expectedGetter, System.Func<T> actualGetter)
        {
            // actualGetter runs before expectedGetter, so any side effects happen in that order,
            // and neither getter runs when the call is compiled out.
            T actual = actualGetter();
            T expected = expectedGetter();
            if (expected == null)
            {
                if (actual != null && !actual.Equals(expected))
                {
                    Fail();
                }
            }
            else if (!expected.Equals(actual))
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AreNotEqual<T>(T notExpected, T actual)
        {
            if (notExpected == null)
            {
                // With a null notExpected, a null actual fails, which is the equal case;
                // AreNotEqual<string>(null, "a") passes.
                if (actual == null || actual.Equals(notExpected))
                {
                    Fail();
                }
            }
            else if (notExpected.Equals(actual))
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.Diagnostics.Debug.Assert(System.Boolean,System.String)")]
        public static void AssertConditionPair(bool condition, bool implied)
        {
            // An implication: a false condition always passes, and a true condition needs implied
            // to be true, so (true, false) fails and (false, false) passes.
            if (condition && !implied)
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AssertConditionDelegate(bool condition, object predicate)
        {
            // The && short-circuits, so the predicate is invoked only when condition is true, and
            // then it must be a BoolCondition or the cast throws.
            if (condition && !((BoolCondition)predicate)())
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void IgnoreValue(object value)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AssertNonBlankString(object value)
        {
            // Fails for null, "" and whitespace-only text such as "  ", whose trimmed length is 0;
            // a non-string argument makes the cast throw.
            if (string.IsNullOrEmpty((string)value) || ((string)value).Trim().Length == 0)
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AssertIsNotNull<T>(T value) where T : class
        {
            // The cast to object makes this a reference null test that no overloaded == operator
            // on T can change.
            if ((object)value == null)
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "valueType")]
        public static void ComparesToDefaultA<T>(T value) where T : struct
        {
            value.Equals(default(T));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "valueType")]
        public static void ComparesToDefaultB<T>(T value) where T : struct
        {
            value.Equals(default(T));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AssertFalse(bool condition)
        {
            if (condition)
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AssertFalseWithMessage(bool condition, object message)
        {
            if (condition)
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AssertTrue(bool condition)
        {
            if (!condition)
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AssertPredicate<T>(System.Predicate<T> predicate, T value)
        {
            // The predicate is invoked once with value and must not be null.
            if (!predicate(value))
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AssertTrueWithMessage(bool condition, object message)
        {
            if (!condition)
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void Fail()
        {
            // All failing checks in the class end here.
            Debugger.Break();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void Fail(object message)
        {
            Debugger.Break();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AssertIsNull<T>(T value) where T : class
        {
            if ((object)value != null)
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AssertInRange(double lowerBound, double value, double upperBound)
        {
            // Both bounds are inclusive, so (0, 1.0, 1.0) passes; a NaN value is neither less nor
            // greater than a bound and passes.
            if (value < lowerBound || value > upperBound)
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AssertIntInRange(int lowerBound, int value, int upperBound)
        {
            // The lower bound is inclusive and the upper exclusive: (0, 4, 5) passes and (0, 5, 5)
            // fails.
            if (value < lowerBound || value >= upperBound)
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AssertApartmentState(ApartmentState expectedState)
        {
            // Compares the calling thread's apartment state, such as STA or MTA, with the expected
            // one.
            if (Thread.CurrentThread.GetApartmentState() != expectedState)
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AssertHasValue<T>(T? value) where T : struct
        {
            // Fails when the nullable is null.
            if (!value.HasValue)
            {
                Fail();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        public static void AssertNoValue<T>(T? value) where T : struct
        {
            // Fails when the nullable holds any value, including default(T).
            if (value.HasValue)
            {
                Fail();
            }
        }

        /// <summary>
        /// The type AssertConditionDelegate casts its predicate argument to.
        /// </summary>
        public delegate bool BoolCondition();

        /// <summary>
        /// The type ExecuteAction casts its action argument to.
        /// </summary>
        public delegate void VoidAction();
    }
}
