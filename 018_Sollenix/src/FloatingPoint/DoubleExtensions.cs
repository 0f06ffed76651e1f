namespace FloatingPoint
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Floating point helpers.
    /// </summary>
    internal static class DoubleExtensions
    {
        /// <summary>
        /// The comparison tolerance for values around zero.
        /// </summary>
        private const double ZeroValuesEpsilon = 1.53e-06;

        /// <summary>
        /// Compares two floating point values for equality.
        /// </summary>
        /// <param name="first">The first value.</param>
        /// <param name="second">The second value.</param>
        /// <returns>True, if values are equal.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNearlyEqual(double first, double second)
        {
            double difference;
            // This exact check catches equal infinities, whose difference would be NaN and would
            // fail the tolerance test below.
            if (first == second)
            {
                return true;
            }

            // The tolerance is absolute, not relative. For example, 1000000.0 and 1000000.000001
            // count as equal, while 1e-7 and 1e-6 count as equal even though one is ten times the
            // other.
            difference = first - second;
            // With a NaN on either side, neither comparison holds, so the result is false.
            return difference < ZeroValuesEpsilon && difference > -ZeroValuesEpsilon;
        }

        /// <summary>
        /// Compares two floating point values for equality.
        /// </summary>
        /// <param name="first">The first value.</param>
        /// <param name="second">The second value.</param>
        /// <returns>True, if values are equal.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool EqualsWithinTolerance(this double first, double second)
        {
            return IsNearlyEqual(first, second);
        }

        /// <summary>
        /// Compares double values.
        /// Returns true when value less than comparand.
        /// </summary>
        /// <param name="value">The value to compare.</param>
        /// <param name="comparand">The value to compare to.</param>
        /// <returns>True, when value less than comparand; otherwise, false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsApproximatelyLess(this double value, double comparand)
        {
            // A value only counts as less when it is below the comparand by at least the
            // tolerance. For example, 0.999999 is not less than 1.0.
            return value < comparand && !IsNearlyEqual(value, comparand);
        }

        /// <summary>
        /// Compares double values.
        /// Returns true when value greater than comparand.
        /// </summary>
        /// <param name="value">The value to compare.</param>
        /// <param name="comparand">The value to compare to.</param>
        /// <returns>True, when value greater than comparand; otherwise, false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsApproximatelyGreater(this double value, double comparand)
        {
            // A value only counts as greater when it is above the comparand by at least the
            // tolerance.
            return value > comparand && !IsNearlyEqual(value, comparand);
        }

        /// <summary>
        /// Compares double values.
        /// Returns true when value less than or equal to comparand.
        /// </summary>
        /// <param name="value">The value to compare.</param>
        /// <param name="comparand">The value to compare to.</param>
        /// <returns>True, when value less than or equal to comparand; otherwise, false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsLessOrApproximatelyEqual(this double value, double comparand)
        {
            // Values within the tolerance above the comparand also count. For example, 1.000001 is
            // treated as not above 1.0.
            return value < comparand || IsNearlyEqual(value, comparand);
        }

        /// <summary>
        /// Compares double values.
        /// Returns true when value greater than or equal to comparand.
        /// </summary>
        /// <param name="value">The value to compare.</param>
        /// <param name="comparand">The value to compare to.</param>
        /// <returns>True, when value greater than or equal to comparand; otherwise, false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsGreaterOrApproximatelyEqual(this double value, double comparand)
        {
            // Small negatives count as non-negative here. For example, -1e-7 against 0.0 returns
            // true.
            return value > comparand || IsNearlyEqual(value, comparand);
        }

        /// <summary>
        /// Determines whether the specified <paramref name="value"/> is finite (zero, subnormal, or normal, and not infinity or NaN).
        /// </summary>
        /// <param name="value">The value to test.</param>
        /// <returns><c>true</c> if the specified value is finite; otherwise, <c>false</c>.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsFinite(this double value)
        {
            // Also returns false for both positive and negative infinity.
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        /// <summary>
        /// Determines whether the specified <paramref name="value"/> is finite and greater or equal to zero.
        /// </summary>
        /// <param name="value">The value to test.</param>
        /// <returns><c>true</c> if the specified value is finite and greater or equal to zero</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsFiniteNonNegative(this double value)
        {
            // Unlike IsNonNegativeNumber, this accepts slightly negative values inside the
            // tolerance, such as -1e-6.
            return value.IsFinite() && value.IsGreaterOrApproximatelyEqual(0.0);
        }

        /// <summary>
        /// Determines whether the specified <paramref name="value"/> is a finite number that is not less than zero.
        /// </summary>
        /// <param name="value">The value to test.</param>
        /// <returns><c>true</c> if the specified value is finite and not negative; otherwise, <c>false</c>.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNonNegativeNumber(this double value)
        {
            // This is a strict check with no tolerance, so -1e-7 is rejected. NaN fails the
            // comparison and falls through to the check below.
            if (value < 0.0)
            {
                return false;
            }

            return !double.IsNaN(value) && !double.IsInfinity(value);
        }
    }
}
