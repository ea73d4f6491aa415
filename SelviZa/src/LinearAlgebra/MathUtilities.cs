using SelviZa.Exceptions;
using System;

namespace SelviZa.LinearAlgebra
{
    /// <summary>
    /// These utilities provide basic math functions that are not specific to any particular type of math entity, matrix, vector, plane, etc.
    /// <para>There are several sets of overloaded methods:</para>
    /// <para>methods that take ints;</para>
    /// <para>methods that take floats (single-precision floating point values); and</para>
    /// <para>methods that take doubles (double-precision floating point values).</para>
    /// </summary>
    public static class MathUtilities
    {
        #region Doubles

        /// <summary>
        /// No wrapping is done. For example, 7.0 radians gives about 401.07 degrees, not 41.07.
        /// </summary>
        public static double RadiansToDegrees(double angle)
        {
            return angle * 180.0 / Math.PI;
        }

        public static double DegreesToRadians(double angle)
        {
            // For example, 180.0 gives Math.PI, and -90.0 gives -Math.PI / 2.
            return angle * Math.PI / 180.0;
        }

        // Returns inValue limited to the range from minValue to maxValue.
        public static T BoundValue<T>(T inValue, T minValue, T maxValue) where T : System.IComparable<T>
        {
            // The check against the minimum runs first. If minValue is greater than maxValue, any
            // input at or below minValue returns minValue.
            if (inValue.CompareTo(minValue) <= 0)
                return minValue;

            // A value equal to a bound returns the bound object itself rather than inValue. For
            // value types the result is the same.
            if (inValue.CompareTo(maxValue) >= 0)
                return maxValue;

            return inValue;
        }

        /// <summary>
        /// Both bounds are inclusive. If minValue is greater than maxValue, the result is always
        /// false.
        /// </summary>
        public static bool InRange<T>(T inValue, T minValue, T maxValue) where T : System.IComparable<T>
        {
            if (inValue.CompareTo(minValue) < 0)
                return false;

            if (inValue.CompareTo(maxValue) > 0)
                return false;

            return true;
        }

        // Random number takes value between -1.0 and 1.0 then applies given magnitude
        public static double RandomWithinRange(System.Random randomNumber, double magnitude)
        {
            // The null check comes before any use of the generator, so a null argument raises the
            // library's NullArgumentException rather than a NullReferenceException.
            if (randomNumber == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            // NextDouble is in [0, 1), so randNext is in [-1, 1). For example, 0.75 gives 0.5, and
            // then a magnitude of 0.1 gives 0.05. The upper end +magnitude is never reached.
            double randNext = 2 * (randomNumber.NextDouble() - 0.5);
            // A negative magnitude mirrors the range, and a magnitude of zero always gives 0.
            return magnitude * randNext;
        }

        // Clamp values less than zero to zero.
        public static double BoundByZero(double value)
        {
            // NaN fails the comparison and returns 0.0. Negative zero also returns 0.0.
            if (value > 0)
                return value;

            return 0.0;
        }

        // Wrappers for Math max and min using the absolute value
        public static double MaxAbsoluteValue(double value1, double value2)
        {
            // For example, (-3, 2) gives 3. The sign of the input is not kept.
            double abs1 = Math.Abs(value1);
            double abs2 = Math.Abs(value2);
            return Math.Max(abs1, abs2);
        }

        public static double MinAbsoluteValue(double value1, double value2)
        {
            double abs1 = Math.Abs(value1);
            double abs2 = Math.Abs(value2);
            return Math.Min(abs1, abs2);
        }

        /**
         * @brief Determine whether a value is inside a range, bounds included
         * @param inValue value to be checked for inclusion in range
         * @param minValue minimum of range value
         * @param maxValue maximum of range value
         * @return true, if the value is inside the range
         *         false, otherwise
       **/
        public static bool InRange(double inValue, double minValue, double maxValue)
        {
            // Both bounds are inclusive. A NaN value or bound fails neither test, so it returns
            // true.
            if (inValue < minValue)
                return false;

            if (inValue > maxValue)
                return false;

            return true;
        }

        /**
         *@brief this method determines if min1 and max1 overlap with min2 and max2
         **/
        public static bool RangeOverlaps(double min1, double max1, double min2, double max2)
        {
            // Both ranges are closed, so ranges that touch overlap. For example, [0, 1] and [1, 2]
            // give true. Each range is assumed to be ordered min <= max.
            if (max1 < min2)
                return false;

            if (max2 < min1)
                return false;

            return true;
        }

        // Compares the two double values with the given tolerance.
        // If they are within a absolute range of each other they are 
        // Consider to be the same.
        public static bool EqualsWithinAbsoluteTolerance(double value1, double value2, double length)
        {
            // Shortcut the obvious ...
            if (value1 == value2)
                return true;

            // Equal infinities are caught by the equality shortcut above, because their difference
            // would be NaN.
            double difference = Math.Abs(value1 - value2);
            // The tolerance is inclusive. For example, 1.0 and 1.001 with a length of 0.001 give
            // true, apart from rounding in the subtraction. A negative length accepts only exact
            // equality.
            if (difference <= length)
                return true;

            return false;
        }

        // Compares the two double values with a default tolerance.
        // If they are within a absolute range of each other they are 
        // Consider to be the same.
        public static bool EqualsWithinAbsoluteTolerance(
            double value1,
            double value2)
        {
            // The default tolerance is the shared Length value from Tolerances.
            return EqualsWithinAbsoluteTolerance(value1, value2, Tolerances.Length);
        }

        // Compares the two double values with a tolerance relative to the average of their absolute values.
        public static bool EqualsWithinRelativeTolerance(double value1, double value2, double epsilon)
        {
            // This equality check is the only way 0 can equal 0, because the relative test below
            // needs a nonzero average.
            if (value1 == value2)
                return true;

            // The scale is the mean of the two magnitudes. For example, 100 and 102 give an
            // average of 101 and a difference of 2. With an epsilon of 0.02 the limit is 2.02, so
            // the result is true.
            double avgAbs = (Math.Abs(value1) + Math.Abs(value2)) * 0.5;
            double difference = Math.Abs(value1 - value2);
            // Strict comparison. When one value is zero, the difference is |v| and the average is
            // |v|/2, so the result is true only if epsilon is greater than 2.
            if (difference < epsilon * avgAbs)
                return true;

            return false;
        }

        // Compares the two double values with a default relative tolerance.
        public static bool EqualsWithinRelativeTolerance(
            double value1,
            double value2
        )
        {
            return EqualsWithinRelativeTolerance(value1, value2, Tolerances.Epsilon);
        }

        #endregion doubles

        #region Sets of doubles

        /// <summary>
        /// Returns an array of random doubles that lie within the range specified by the magnitude.  The returned values will lie between the magnitude and the negative of the magnitude.  
        /// Note: A magnitude of 0.1 would give return values that lie between -0.1 and 0.1 (ie a range of 0.2 values)
        /// </summary>
        /// <param name="arraySize">Size of the array that will be returned to caller</param>
        /// <param name="randomNumber">Utility class used for generating random numbers</param>
        /// <param name="magnitude">Single value magnitude defines the desired range and will be the maximum and minimum (negated) value used</param>  
        /// <returns>Array of double values</returns>
        public static double[] RandomWithinRange(int arraySize, System.Random randomNumber, double magnitude)
        {
            // A negative arraySize makes the array allocation throw OverflowException. A size of
            // zero returns an empty array.
            if (randomNumber == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            double[] results = new double[arraySize];
            for (int i = 0; i < arraySize; i++)
            {
                // Each element is an independent draw in [-magnitude, magnitude).
                results[i] = RandomWithinRange(randomNumber, magnitude);
            }

            return results;
        }

        /// <summary>
        /// Sets values in the incoming array to random values within the range specified.  The passed in array will have its current values overwritten.  
        /// The returned values will lie between the magnitude and the negative of the magnitude.  
        /// Note: A magnitude of 0.1 would give return values that lie between -0.1 and 0.1 (ie a range of 0.2 values)
        /// </summary>
        /// <param name="values">Array.  NOTE: The array will be overwritten with incoming values.  (Performance reasons.)</param>
        /// <param name="randomNumber">Utility class used for generating random numbers</param> 
        /// <param name="magnitude">Single value magnitude defines the desired range and will be the maximum and minimum (negated) value used</param>
        public static void RandomWithinRange(double[] values, System.Random randomNumber, double magnitude)
        {
            // Both arguments are checked before any element is written, so a failed call leaves
            // the array unchanged.
            if (values == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            if (randomNumber == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            // The caller's array is filled in place, and no new array is allocated.
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = RandomWithinRange(randomNumber, magnitude);
            }
        }

        /// <summary>
        /// Wrapper for Math max using the absolute value for an entire array of values.
        /// </summary>
        /// <param name="values">Array of values</param>
        /// <returns>Maximum absolute value (or 0 if no values incoming)</returns>
        public static double MaxAbsoluteValue(double[] values)
        {
            if (values == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            // Starting at 0.0 makes an empty array return 0. For a non-empty array the start value
            // does not change the result, because every absolute value is at least 0.
            double result = 0.0;
            int outerMax = values.Length;
            for (int i = 0; i < outerMax; i++)
            {
                // Math.Max returns NaN if either argument is NaN, so a single NaN element makes
                // the result NaN.
                result = Math.Max(result, Math.Abs(values[i]));
            }

            return result;
        }

        /// <summary>
        /// Wrapper for Math min using the absolute value for an entire array of values.
        /// </summary>
        /// <param name="values">Array of values</param>
        /// <returns>Minimum absolute value (or Double.MaxValue if no values incoming)</returns>
        public static double MinAbsoluteValue(double[] values)
        {
            if (values == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            // Starting at Double.MaxValue makes an empty array return Double.MaxValue. Callers
            // must not read that as a real element.
            double result = Double.MaxValue;
            int outerMax = values.Length;
            for (int i = 0; i < outerMax; i++)
            {
                result = Math.Min(result, Math.Abs(values[i]));
            }

            return result;
        }

        /// <summary>
        /// This method performs a special comparison of the incoming arrays of doubles.  Some basic checks for null
        /// are performed as well.
        /// </summary>
        /// <param name="values1"></param>
        /// <param name="values2"></param>
        /// <returns>Comparison values of -1, 0, 1 representing less than, equal to, greater than, respectively.  Note: A 
        /// shorter array will be considered less than a longer array even if the contents of the shorter array might
        /// be larger than the first part of a longer array.</returns>
        public static int Compare(double[] values1, double[] values2)
        {
            int length;
            double value1;
            double value2;

            // Do some preliminary work to centralize null issues
            if (values1 == null)
            {
                if (values2 == null)
                    return 0;
                else
                    return -1;
            }
            else if (values2 == null)
                return 1;

            // Here we are trying to compare to valid array references, but first we 
            // need to check for length
            length = values1.Length;

            // Length is compared before contents. For example, {9} is less than {1, 2}.
            if (length < values2.Length)
                return -1;
            else if (length > values2.Length)
                return 1;

            for (int i = 0; i < length; i++)
            {
                value1 = values1[i];
                value2 = values2[i];

                // Elements are compared in order, and the first difference decides the result. A
                // NaN is neither less nor greater, so that position counts as equal and comparison
                // moves on.
                if (value1 < value2)
                    return -1;
                else if (value1 > value2)
                    return 1;
            }

            return 0;
        }

        /// <summary>
        /// Tests if all doubles in one array considered the same (within the given tolerance) to another. 
        /// </summary>
        /// <param name="values1">First Array of doubles</param>
        /// <param name="values2">Second Array of doubles</param>
        /// <param name="tolerance">The tolerance can be thought of as guide for what absolute difference between any pair of values in the array are required for the arrays to be consider equal. </param>
        /// <returns>True if the arrays have the same length and all pairs of values are equal within the tolerance, false otherwise.</returns>
        public static bool EqualsWithinAbsoluteTolerance(
            double[] values1,
            double[] values2,
            double tolerance)
        {
            // Null arrays throw here, unlike Compare, which gives null an order.
            if (values1 == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            if (values2 == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            int length = values1.Length;
            // Different lengths are simply unequal and never raise an error.
            if (length != values2.Length)
                return false;

            for (int i = 0; i < length; i++)
            {
                double difference = Math.Abs(values1[i] - values2[i]);
                // Each pair must be within the tolerance, inclusive. Any NaN difference fails this
                // test, so a NaN element still counts as within tolerance.
                if (difference > tolerance)
                    return false;
            }

            return true;
        }

        // *** This overload only exists to simplify a commonly used scenario, it does not add functionality that I can find ***
        /// <summary>
        /// Tests if all doubles in one array considered the same (within a default absolute tolerance) to another.  
        /// <para>This method just calls another method using a default tolerance value.  There is not additional functionality.</para>
        /// </summary>
        /// <param name="values1">First Array of doubles</param>
        /// <param name="values2">Second Array of doubles</param>
        /// <returns>True if the arrays have the same length and all pairs of values are equal within the tolerance, false otherwise.</returns>
        public static bool EqualsWithinAbsoluteTolerance(double[] values1, double[] values2)
        {
            // Uses the same default Length tolerance as the scalar overload.
            return EqualsWithinAbsoluteTolerance(values1, values2, Tolerances.Length);
        }

        /// <summary>
        /// Tests if all doubles in one array considered the same (within the given tolerance) to another.  
        /// The tolerance is based on the maximum absolute value within the two arrays. 
        /// </summary>
        /// <param name="values1">First Array of doubles</param>
        /// <param name="values2">Second Array of doubles</param>
        /// <param name="epsilon">
        /// A tolerance can be thought of as guide for what relative difference for all values in the array are required for the arrays to be consider equal.  
        /// A value of 0.1 would mean the two values are equal if the absolute difference between the two is no more than 10% of the overall bounds of both arrays Values in the array are required for the arrays to be consider equal.
        /// </param>
        /// <returns>True if the arrays have the same length and all pairs of values are equal within the tolerance, false otherwise.</returns>
        public static bool EqualsWithinRelativeTolerance(double[] values1, double[] values2, double epsilon)
        {
            if (values1 == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            if (values2 == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            int length = values1.Length;
            if (length != values2.Length)
                return false;

            // One tolerance is shared by the whole array and is scaled by the largest magnitude in
            // either array. For example, {100, 0.1} and {100, 0.2} with an epsilon of 0.01 give a
            // tolerance of 1, so the small elements are treated as equal.
            double maxAbsolute = Math.Max(MaxAbsoluteValue(values1), MaxAbsoluteValue(values2));
            // Two empty arrays, or two all-zero arrays, give a tolerance of 0 and compare as
            // equal.
            double absoluteTolerance = maxAbsolute * epsilon;

            return EqualsWithinAbsoluteTolerance(values1, values2, absoluteTolerance);
        }

        // *** This overload only exists to simplify a commonly used scenario, it does not add functionality that I can find ***
        public static bool EqualsWithinRelativeTolerance(
    double[] values1,
    double[] values2
)
        {
            // The default is the double Epsilon from Tolerances.
            return EqualsWithinRelativeTolerance(values1, values2, Tolerances.Epsilon);
        }

        #endregion sets of doubles

        #region Imported floats

        /// <summary>
        /// Clamp values less than zero to zero.
        /// </summary>
        public static float BoundByZero(float value)
        {
            // Unlike the double overload, the boundary test here is <= 0. It still maps 0,
            // negatives and NaN to 0.
            if (value <= 0.0f)
                return 0.0f;

            return value;
        }

        /**
         * @brief this method calculates the max value of the absolute values of the given values
         * @param value1 first value to compare
         * @param value2 second value to compare
         * @return the max absolute value of the inputs
         **/
        public static float MaxAbsoluteValue(float value1, float value2)
        {
            // Float arithmetic. The result is a float, with no widening to double.
            float abs1 = Math.Abs(value1);
            float abs2 = Math.Abs(value2);
            return Math.Max(abs1, abs2);
        }

        /**
         * @brief this method calculates the min value of the absolute values of the given values
         * @param value1 first value to compare
         * @param value2 second value to compare
         * @return the min absolute value of the inputs
         **/
        public static float MinAbsoluteValue(float value1, float value2)
        {
            float abs1 = Math.Abs(value1);
            float abs2 = Math.Abs(value2);
            return Math.Min(abs1, abs2);
        }

        /**
        * @brief this method determines if a value lies in a certain range
        * @param inValue
        * @param minValue
        * @param maxValue
        * @return true, if the value is inside the thange. false, otherwise.
      **/
        public static bool InRange(float inValue, float minValue, float maxValue)
        {
            // Both bounds are inclusive.
            if (inValue < minValue)
                return false;

            if (inValue > maxValue)
                return false;

            return true;
        }

        /// <summary>
        /// Compares the two float values with the given tolerance.  If they are within a absolute range of each other they are Consider to be the same.
        /// </summary>
        /// <param name="value1">First value to test</param>
        /// <param name="value2">Second value to test</param>
        /// <param name="length">The tolerance can be thought of as guide for what absolute difference between two values is required for the values to be considere equal.</param>
        /// <returns> true if the values are equal within a absolute range.</returns>
        public static bool EqualsWithinAbsoluteTolerance(
            float value1,
            float value2,
            float length
        )
        {
            // Shortcut the obvious ...
            if (value1 == value2)
                return true;

            // The difference is computed in float, so for large values the rounding can exceed a
            // small length.
            float difference = Math.Abs(value1 - value2);
            if (difference <= length)
                return true;

            return false;
        }

        /// <summary>
        /// Compares the two float values with a default tolerance.If they are within a absolute range of each other they are considered to be the same. 
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns>true if the values are nearly equal </returns>
        public static bool EqualsWithinAbsoluteTolerance(
            float value1,
            float value2
            )
        {
            // The double Length is narrowed to float, so the tolerance may differ slightly from
            // the double overload.
            return EqualsWithinAbsoluteTolerance(value1, value2, (float)Tolerances.Length);
        }

        /// <summary>
        /// Tests if two floats are considered equal within a given tolerance relative to the values being compared
        /// </summary>
        /// <param name="value1"> First value to test</param>
        /// <param name="value2"> Second value to test</param>
        /// <param name="epsilon"> The tolerance can be thought of as guide for what relative difference between two values is required for the values to be considered equal. 
        /// A value of 0.1 would mean the two values are equal if the absolute difference between the two is no more than 10% of the average of the two.</param>
        public static bool EqualsWithinRelativeTolerance(
            float value1,
            float value2,
            float epsilon
            )
        {
            if (value1 == value2)
                return true;

            // For example, 10f and 10.5f give an average of 10.25 and a difference of 0.5. With an
            // epsilon of 0.05 the limit is 0.5125, so the result is true.
            float avgAbs = (Math.Abs(value1) + Math.Abs(value2)) * 0.5f;
            float difference = Math.Abs(value1 - value2);
            if (difference < epsilon * avgAbs)
                return true;

            return false;
        }

        /// <summary>
        /// Tests if two floats are considered equal within a default tolerance relative to the values being compared
        /// </summary>
        /// <param name="value1"> First value to test</param>
        /// <param name="value2"> Second value to test</param>
        public static bool EqualsWithinRelativeTolerance(
            float value1,
            float value2
            )
        {
            // Uses EpsilonFloat, a separate default from the double Epsilon.
            return EqualsWithinRelativeTolerance(value1, value2, Tolerances.EpsilonFloat);
        }
        #endregion imported floats

        #region Sets of floats

        /// <summary>
        /// Returns an array of random floats that lie within the range specified by the magnitude.  The returned values will lie between the magnitude and the negative of the magnitude. 
        /// Note: A magnitude of 0.1 would give return floats that lies between -0.1 and 0.1 (ie a range of 0.2 values)
        /// </summary>
        /// <param name="arraySize">Size of the array that will be returned to caller</param>
        /// <param name="randomNumber">Utility class used for generating random numbers</param>
        /// <param name="range">Single value magnitude defines the desired range and will be the maximum and minimum (negated) value used</param>  
        /// <returns>Array of float values</returns>
        public static float[] RandomWithinRange(int arraySize, System.Random randomNumber, float range)
        {
            // A negative arraySize makes the array allocation throw. A size of zero returns an
            // empty array.
            if (randomNumber == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            float[] results = new float[arraySize];
            for (int i = 0; i < arraySize; i++)
            {
                // Each value is drawn as a double and then narrowed to float, so rounding can
                // bring a result close to the bound up to exactly range.
                results[i] = (float)RandomWithinRange(randomNumber, range);
            }

            return results;
        }

        /// <summary>
        /// Sets values in the incoming array to random values within the range specified.  The passed in array will have its current values overwritten.  
        /// The returned values will lie between the magnitude and the negative of the magnitude.  
        /// Note: A magnitude of 0.1 would give return floats that lies between -0.1 and 0.1 (ie a range of 0.2 values)
        /// </summary>
        /// <param name="values">Array.  NOTE: The array will be overwritten with incoming values.  (Performance reasons.)</param>
        /// <param name="randomNumber">Utility class used for generating random numbers</param> 
        /// <param name="range">Single value magnitude defines the desired range and will be the maximum and minimum (negated) value used</param>
        public static void RandomWithinRange(float[] values, System.Random randomNumber, float range)
        {
            // Both arguments are checked before the array is written.
            if (values == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            if (randomNumber == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            for (int i = 0; i < values.Length; i++)
            {
                // The caller's array is overwritten in place.
                values[i] = (float)RandomWithinRange(randomNumber, range);
            }
        }

        /// <summary>
        /// Wrapper for Math max using the absolute value for an entire array of values.
        /// </summary>
        /// <param name="values">Array of values</param>
        /// <returns>Maximum absolute value (or 0 if no values incoming)</returns>
        public static float MaxAbsoluteValue(float[] values)
        {
            if (values == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            // An empty array gives 0.
            float result = 0.0f;
            int outerMax = values.Length;
            for (int i = 0; i < outerMax; i++)
            {
                result = Math.Max(result, Math.Abs(values[i]));
            }

            return result;
        }

        /// <summary>
        /// Wrapper for Math min using the absolute value for an entire array of values.
        /// </summary>
        /// <param name="values">Array of values</param>
        /// <returns>Minimum absolute value (or Single.MaxValue if no values incoming)</returns>
        public static float MinAbsoluteValue(float[] values)
        {
            if (values == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            // An empty array gives Single.MaxValue.
            float result = Single.MaxValue;
            int outerMax = values.Length;
            for (int i = 0; i < outerMax; i++)
            {
                result = Math.Min(result, Math.Abs(values[i]));
            }

            return result;
        }

        /// <summary>
        /// This method performs a special comparison of the incoming arrays of floats.  Some basic checks for null
        /// are performed as well.
        /// </summary>
        /// <param name="values1"></param>
        /// <param name="values2"></param>
        /// <returns>Comparison values of -1, 0, 1 representing less than, equal to, greater than, respectively.  Note: A 
        /// shorter array will be considered less than a longer array even if the contents of the shorter array might
        /// be larger than the first part of a longer array.</returns>
        public static int Compare(float[] values1, float[] values2)
        {
            int length;
            float value1;
            float value2;

            // Do some preliminary work to centralize null issues
            if (values1 == null)
            {
                if (values2 == null)
                    return 0;
                else
                    return -1;
            }
            else if (values2 == null)
                return 1;

            // Here we are trying to compare to valid array references, but first we 
            // need to check for length
            length = values1.Length;

            // Length decides before any element is read.
            if (length < values2.Length)
                return -1;
            else if (length > values2.Length)
                return 1;

            for (int i = 0; i < length; i++)
            {
                value1 = values1[i];
                value2 = values2[i];

                // The first differing element decides the result. NaN positions compare as equal.
                if (value1 < value2)
                    return -1;
                else if (value1 > value2)
                    return 1;
            }

            return 0;
        }

        /// <summary>
        /// Tests if all floats in one array considered the same (within the given tolerance) to another. 
        /// </summary>
        /// <param name="values1">First Array of floats</param>
        /// <param name="values2">Second Array of floats</param>
        /// <param name="tolerance">The tolerance can be thought of as guide for what absolute difference between any pair of values in the array are required for the arrays to be consider equal. </param>
        /// <returns>True if the arrays have the same length and all pairs of values are equal within the tolerance, false otherwise.</returns>
        public static bool EqualsWithinAbsoluteTolerance(
            float[] values1,
            float[] values2,
            float tolerance
        )
        {
            if (values1 == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            if (values2 == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            int length = values1.Length;
            // Different lengths are simply unequal.
            if (length != values2.Length)
                return false;

            for (int i = 0; i < length; i++)
            {
                float difference = Math.Abs(values1[i] - values2[i]);
                // The tolerance is inclusive. A NaN difference does not exceed it.
                if (difference > tolerance)
                    return false;
            }

            return true;
        }

        // *** This overload only exists to simplify a commonly used scenario, it does not add functionality that I can find ***
        /// <summary>
        /// Tests if all floats in one array considered the same (within a default absolute tolerance) to another.  
        /// <para>This method just calls another method using a default tolerance value.  There is not additional functionality.</para>
        /// </summary>
        /// <param name="values1">First Array of floats</param>
        /// <param name="values2">Second Array of floats</param>
        /// <returns>True if the arrays have the same length and all pairs of values are equal within the tolerance, false otherwise.</returns>
        public static bool EqualsWithinAbsoluteTolerance(float[] values1, float[] values2)
        {
            // The double Length is narrowed to float.
            return EqualsWithinAbsoluteTolerance(values1, values2, (float)Tolerances.Length);
        }

        /// <summary>
        /// Tests if all floats in one array considered the same (within the given tolerance) to another.  
        /// The tolerance is based on the maximum absolute value within the two arrays. 
        /// </summary>
        /// <param name="values1">First Array of floats</param>
        /// <param name="values2">Second Array of floats</param>
        /// <param name="epsilon">
        /// A tolerance can be thought of as guide for what relative difference for all values in the array are required for the arrays to be consider equal.  
        /// A value of 0.1 would mean the two values are equal if the absolute difference between the two is no more than 10% of the overall bounds of both arrays Values in the array are required for the arrays to be consider equal.
        /// </param>
        /// <returns>True if the arrays have the same length and all pairs of values are equal within the tolerance, false otherwise.</returns>
        public static bool EqualsWithinRelativeTolerance(float[] values1, float[] values2, float epsilon)
        {
            if (values1 == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            if (values2 == null)
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

            int length = values1.Length;
            if (length != values2.Length)
                return false;

            // One tolerance is scaled by the largest magnitude across both arrays. Empty or
            // all-zero arrays give a tolerance of 0 and compare as equal.
            float maxAbsolute = Math.Max(MaxAbsoluteValue(values1), MaxAbsoluteValue(values2));
            float absoluteTolerance = maxAbsolute * epsilon;

            return EqualsWithinAbsoluteTolerance(values1, values2, absoluteTolerance);
        }

        // *** This overload only exists to simplify a commonly used scenario, it does not add functionality that I can find ***
        public static bool EqualsWithinRelativeTolerance(
    float[] values1,
    float[] values2
)
        {
            return EqualsWithinRelativeTolerance(values1, values2, Tolerances.EpsilonFloat);
        }

        #endregion sets of floats

        #region integerMethods

        /// <summary>
        /// Clamp values less than zero to zero.
        /// </summary>
        public static int BoundByZero(int value)
        {
            // Zero and negative values give 0.
            if (value <= 0)
                return 0;

            return value;
        }

        /// <summary>
        /// this method calculates the max value of the absolute values of the given values
        /// </summary>
        /// <param name="value1">first value to compare</param>
        /// <param name="value2">second value to compare</param>
        /// <returns>the max absolute value of the inputs</returns>
        public static int MaxAbsoluteValue(int value1, int value2)
        {
            // Math.Abs(int.MinValue) throws OverflowException, because its positive counterpart
            // does not fit in an int.
            int abs1 = Math.Abs(value1);
            int abs2 = Math.Abs(value2);
            return Math.Max(abs1, abs2);
        }

        /// <summary>
        /// this method calculates the min value of the absolute values of the given values
        /// </summary>
        /// <param name="value1">first value to compare</param>
        /// <param name="value2">second value to compare</param>
        /// <returns>the min absolute value of the inputs</returns>
        public static int MinAbsoluteValue(int value1, int value2)
        {
            // An int.MinValue input throws OverflowException here as well.
            int abs1 = Math.Abs(value1);
            int abs2 = Math.Abs(value2);
            return Math.Min(abs1, abs2);
        }

        /********************
            * Determine whether a value is inside a range, bounds included
            *
            * @param inValue value to be checked for inclusion in range
            * @param minValue minimum of range value
            * @param maxValue maximum of range value
            * @return true, if the value is inside the range
            *         false, otherwise
            */
        public static bool InRange(int inValue, int minValue, int maxValue)
        {
            // Both bounds are inclusive. If minValue is greater than maxValue, the result is
            // always false.
            if (inValue < minValue)
                return false;

            if (inValue > maxValue)
                return false;

            return true;
        }
        #endregion integerMethods
    }
}
