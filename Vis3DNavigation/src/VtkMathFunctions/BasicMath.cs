using System;


namespace VtkMathFunctions
{
    /// <summary>
    /// Basic mathematical functions.
    /// </summary>
    public class BasicMath
    {
        /// <summary>Used for Epsilon method.</summary>
        private const float  FLT_EPSILON = 1.1920929E-07f;
        /// <summary>Used for Epsilon method.</summary>
        private const double DBL_EPSILON = 2.220446049250313E-16;

        /// <summary>Used for Compare method.</summary>
        private const float  COMPARE_FLT_EPS = 9.536743E-7f;
        /// <summary>Used for Compare method.</summary>
        private const double COMPARE_DBL_EPS = 9.5367431640625E-7;

        /// <summary>Magnitude under which float operands are considered equal.</summary>
        private const float  MINUSCULE_FLT = 1E-15f;
        /// <summary>Magnitude under which double operands are considered equal.</summary>
        private const double MINUSCULE_DBL = 1E-100;

        // Forbid to create instance.
        protected BasicMath(){}

        /// <summary>
        /// Returns epsilon of floating point type.
        /// </summary>
        /// <returns>Returns epsilon.</returns>
        public static float EpsilonFlt()
        {
            return FLT_EPSILON;
        }
        /// <summary>
        /// Returns epsilon of floating point type.
        /// </summary>
        /// <returns>Returns epsilon.</returns>
        public static double EpsilonDbl()
        {
            return DBL_EPSILON;
        }

        /// <summary>
        /// Computes squared value of specified operand.
        /// </summary>
        /// <param name="x">Operand.</param>
        /// <returns>Returns squared value.</returns>
        public static double Square(double x)
        {
            return x * x;
        }
        /// <summary>
        /// Computes squared value of specified operand.
        /// </summary>
        /// <param name="x">Operand.</param>
        /// <returns>Returns squared value.</returns>
        public static float Square(float x)
        {
            return x * x;
        }

        /// <summary>
        /// Clamp specified value to given min/max variables.
        /// </summary>
        /// <param name="val">Value to be clamped.</param>
        /// <param name="min">Minimum value.</param>
        /// <param name="max">Maxmimum value.</param>
        /// <returns>Returns clamped value.</returns>
        public static double Clamp(double val, double min, double max)
        {
            return System.Math.Min(System.Math.Max(val, min), max);
        }
        /// <summary>
        /// Clamp specified value to given min/max variables.
        /// </summary>
        /// <param name="val">Value to be clamped.</param>
        /// <param name="min">Minimum value.</param>
        /// <param name="max">Maxmimum value.</param>
        /// <returns>Returns clamped value.</returns>
        public static float Clamp(float val, float min, float max)
        {
            return System.Math.Min(System.Math.Max(val, min), max);
        }
        /// <summary>
        /// Clamp specified value to given min/max variables.
        /// </summary>
        /// <param name="val">Value to be clamped.</param>
        /// <param name="min">Minimum value.</param>
        /// <param name="max">Maxmimum value.</param>
        /// <returns>Returns clamped value.</returns>
        public static int Clamp(int val, int min, int max)
        {
            return System.Math.Min(System.Math.Max(val, min), max);
        }

        /// <summary>
        /// Multiple and divide integer values with rounding integer value.
        /// </summary>
        /// <param name="value">Base operand.</param>
        /// <param name="multiplier">Operand to be multipled to base operand.</param>
        /// <param name="divisor">Operand to be devided to base operand.</param>
        public static int MulDiv(int value, int multiplier, int divisor)
        {
            long lret = (long)value * (long)multiplier;
            // Half the divisor is added before dividing, so results round half away from zero:
            // MulDiv(5, 3, 2) = 15/2 gives 8, MulDiv(-5, 3, 2) gives -8.
            int roundValue = divisor / 2;
            // The rounding term takes the sign of the quotient, since integer division truncates
            // toward zero.
            if(divisor > 0 && lret < 0 || divisor < 0 && lret > 0) roundValue = -roundValue;
            // The product is kept in 64 bits to avoid overflow; a zero divisor throws, and a
            // quotient outside int range is truncated by the cast.
            return (int)((lret + roundValue) / divisor);
        }

        /// <summary>
        /// Compares two floating-operand if they are considered as same value allowing tolerance.
        /// </summary>
        /// <param name="x1">First operand.</param>
        /// <param name="x2">Second operand.</param>
        /// <param name="tolerance">Error value.</param>
        /// <returns>Returns true if two values are considered equal.</returns>
        public static bool EqualApproximately(float x1, float x2, float tolerance)
        {
            // This also catches equality and infinities.
            if (x1.CompareTo(x2) == 0) 
                return true;

            // The comparison is strict, so a difference exactly equal to tolerance counts as
            // unequal.
            return System.Math.Abs(x1 - x2) < tolerance;
        }

        /// <summary>
        /// Compares two floating-point numbers if they are considered as same value allowing tolerance.
        /// </summary>
        /// <param name="x1">First operand.</param>
        /// <param name="x2">Second operand.</param>
        /// <param name="tolerance">Error value.</param>
        /// <returns>Returns true if two values are considered equal.</returns>
        public static bool EqualApproximately(double x1, double x2, double tolerance)
        {
            // This also catches equality and infinities.
            if (x1.CompareTo(x2) == 0) 
                return true;

            return System.Math.Abs(x1 - x2) < tolerance;
        }

        /// <summary>
        /// Compares two floating-point numbers if they are considered as same value allowing tolerance.
        /// This method uses default tolerance.
        /// </summary>
        /// <param name="x1">First operand.</param>
        /// <param name="x2">Second operand.</param>
        /// <returns>Returns true if two values are considered equal.</returns>
        public static bool EqualApproximately(float x1, float x2)
        {
            // This also catches equality and infinities.
            if (x1.CompareTo(x2) == 0) 
                return true;
            
            // The tolerance is relative: for 1000 and 1000.0005 the limit is about 1000 × 9.5e-7 ≈
            // 9.5e-4, so they compare equal.
            float d1 = System.Math.Max(System.Math.Abs(x1), System.Math.Abs(x2));
            // Near zero a relative test would fail for tiny values, so both are treated as equal
            // when each magnitude is under 1e-15.
            if (d1 < MINUSCULE_FLT) 
                return true;

            return System.Math.Abs(x1 - x2) < d1 * COMPARE_FLT_EPS;
        }

        /// <summary>
        /// Compares two floating-point numbers if they are considered as same value allowing tolerance.
        /// This method uses default tolerance.
        /// </summary>
        /// <param name="x1">First operand.</param>
        /// <param name="x2">Second operand.</param>
        /// <returns>Returns true if two values are considered equal.</returns>
        public static bool EqualApproximately(double x1, double x2)
        {
            // This also catches equality and infinities.
            if (x1.CompareTo(x2) == 0) 
                return true;
            
            double d1 = System.Math.Max(System.Math.Abs(x1), System.Math.Abs(x2));
            // The same near-zero rule with a 1e-100 limit for doubles.
            if (d1 < MINUSCULE_DBL) 
                return true;

            // A NaN operand makes every test false, so it never equals a different value.
            return System.Math.Abs(x1 - x2) < d1 * COMPARE_DBL_EPS;
        }

        /// <summary>
        /// Compares tow floating-point-operand and returns result.
        /// </summary>
        /// <param name="x1">First operand.</param>
        /// <param name="x2">Second operand.</param>
        /// <returns>Returns result.</returns>
        public static int Compare(float x1, float x2)
        {
            // Assume the converse case.
            int cnvs = x1.CompareTo(x2);
            
            // This also catches equality and infinities.
            if (cnvs == 0) return 0;

            // Find the bigger operand.
            float d1 = System.Math.Max(System.Math.Abs(x1), System.Math.Abs(x2));

            // Treat minuscule operands as equal.
            if (d1 < MINUSCULE_FLT) return 0;

            // Compare the difference with bigger operand.
            float d2 = (float)System.Math.Abs(x1 - x2);
            // A difference under about 9.5e-7 times the larger magnitude counts as equal;
            // otherwise CompareTo's order is returned.
            if (d2 < COMPARE_FLT_EPS * d1)
                // return 'equal'.
                return 0;

            // otherwise return 'different'.
            return cnvs;
        }

        /// <summary>
        /// Compares tow floating-point-operand allowing error. 
        /// </summary>
        /// <param name="x1">First operand.</param>
        /// <param name="x2">Second operand.</param>
        /// <param name="tolerance">Error value.</param>
        /// <returns>Returns result.</returns>
        public static int Compare(float x1, float x2, float tolerance)
        {
            // Assume the converse case.
            int cnvs = x1.CompareTo(x2);
            
            // This also catches equality and infinities.
            if (cnvs == 0) return 0;

            // Compare the difference with specified tolerance.
            float d2 = (float)System.Math.Abs(x1 - x2);
            // The absolute tolerance does not scale with magnitude, unlike the overload without
            // tolerance.
            if (d2 < tolerance)
                return 0; // equal

            // otherwise return 'different'.
            return cnvs;
        }

        /// <summary>
        /// Compares tow floating-point-operand and returns result.
        /// </summary>
        /// <param name="x1">First operand.</param>
        /// <param name="x2">Second operand.</param>
        /// <returns>Returns result.</returns>
        public static int Compare(double x1, double x2)
        {
            // Assume the converse case.
            int cnvs = x1.CompareTo(x2);
            
            // This also catches equality and infinities.
            if (cnvs == 0) return 0;

            // Find the bigger operand.
            double d1 = System.Math.Max(System.Math.Abs(x1), System.Math.Abs(x2));

            // Treat minuscule operands as equal.
            if (d1 < MINUSCULE_DBL) return 0;

            // Compare the difference with bigger operand.
            double d2 = System.Math.Abs(x1 - x2);
            if(d2 < COMPARE_DBL_EPS * d1)
                // return 'equal'.
                return 0;

            // otherwise return 'different'.
            return cnvs;
        }

        /// <summary>
        /// Compares tow floating-point-operand allowing error.
        /// </summary>
        /// <param name="x1">First operand.</param>
        /// <param name="x2">Second operand.</param>
        /// <param name="tolerance">Error value.</param>
        /// <returns>Returns result.</returns>
        public static int Compare(double x1, double x2, float tolerance)
        {
            // Assume the converse case.
            int cnvs = x1.CompareTo(x2);

            // This also catches equality and infinities.
            if (cnvs == 0) return 0;

            // Compare the difference with specified tolerance.
            double d2 = System.Math.Abs(x1 - x2);
            // A float tolerance is widened to double before the comparison.
            if (d2 < tolerance)
                return 0; // equal

            // otherwise return 'different'.
            return cnvs;
        }

        /// <summary>
        /// Swaps values of two int-type variable.
        /// </summary>
        /// <param name="first">First variable.</param>
        /// <param name="second">Second variable.</param>
        public static void Swap(ref int first, ref int second)
        {
            int tmp = first;
            first = second;
            second = tmp;
        }

        /// <summary>
        /// Swaps values of two float variables.
        /// </summary>
        /// <param name="first">First variable.</param>
        /// <param name="second">Second variable.</param>
        public static void Swap(ref float first, ref float second)
        {
            float tmp = first;
            first = second;
            second = tmp;
        }

        /// <summary>
        /// Swaps values of two variables.
        /// </summary>
        /// <param name="first">First variable.</param>
        /// <param name="second">Second variable.</param>
        public static void Swap(ref double first, ref double second)
        {
            double tmp = first;
            first = second;
            second = tmp;
        }

        /// <summary>
        /// Indicates wehther specified value lies in the range of two variables.
        /// </summary>
        /// <param name="val">Tested operand.</param>
        /// <param name="b1">First end-point value.</param>
        /// <param name="b2">Second end-point value.</param>
        /// <returns>Returns True if tested operand lies between boundary values.</returns>
        public static bool IsInside(float val, float b1, float b2)
        {
            // The end points may come in either order, and both are inclusive.
            return ((b1 > b2) ? (b2 <= val && val <= b1) : (b1 <= val && val <= b2));
        }

        /// <summary>
        /// Indicates wehther specified value lies in the range of two variables.
        /// </summary>
        /// <param name="val">Tested operand.</param>
        /// <param name="b1">First end-point value.</param>
        /// <param name="b2">Second end-point value.</param>
        /// <returns>Returns True if tested operand lies between boundary values.</returns>
        public static bool IsInside(double val, double b1, double b2)
        {
            return (b1 > b2 ? (b2 <= val && val <= b1) : (b1 <= val && val <= b2));
        }

        /// <summary>
        /// Indicates where given float-point-value is a finite value representing by a practical number.
        /// </summary>
        public static bool IsFinite(double x)
        {
            return !(Double.IsNaN(x) || Double.IsInfinity(x));
        }

        /// <summary>
        /// Indicates where given float-point-value is a finite value representing by a practical number.
        /// </summary>
        public static bool IsFinite(float x)
        {
            return !(Single.IsNaN(x) || Single.IsInfinity(x));
        }


        /// <summary>
        /// Rounds given float value with nearest integer.
        /// </summary>
        /// <param name="v">Value to be rounded.</param>
        /// <returns>Returns rounded integer of given value.</returns>
        public int RoundInt(float v)
        {
            // Halves round away from zero: 2.5 gives 3 and -2.5 gives -3; values outside int range
            // are not handled.
            return (int)(v < 0 ? v - 0.5f : v + 0.5f);
        }

        /// <summary>
        /// Rounds given double value with nearest integer.
        /// </summary>
        /// <param name="v">Value to be rounded.</param>
        /// <returns>Returns rounded integer of given value.</returns>
        public int RoundInt(double v)
        {
            return (int)(v < 0 ? v - 0.5 : v + 0.5);
        }
    }
}
