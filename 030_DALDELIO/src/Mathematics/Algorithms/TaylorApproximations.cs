using System;

namespace DALDELIO.Mathematics.Algorithms
{/// <summary>
    /// Provides a set of methods to solve differential equations using Taylor Series Approximation Method.
    /// </summary>
    public static class TaylorApproximations
    {
        /// <summary>
        /// Fires the force of an external step in calculations flow.
        /// </summary>
        public static event EventHandler<ApproximationStepEventArgs> Step;

        /// <summary>
        /// Calculates the exponential of  x with the specified context.
        /// </summary>
        /// <param name="x"> The power of e, e^x.</param>
        /// <param name="context"> Requested precision of the return value.</param>
        /// <returns></returns>
        public static BigDecimal Exp(BigDecimal x, MathContext context)
        {
            if (x == (BigDecimal)0.0)
            {
                return 1.0;
            }

            // The tolerance comes from the context argument; the terms are worked with two extra
            // digits, the default is restored and the sum rounded to the context before returning.
            MathContext dp = new MathContext(context.RoundingMode, context.Precision + 2);
            MathContext mc_tmp = MathContext.Default;
            MathContext.Default = dp;
            BigDecimal eps = new BigDecimal(1, -context.Precision);
            BigDecimal fact = 1.0;
            BigDecimal sum = 1.0;
            BigDecimal pow = 1.0;
            BigDecimal prev = 1.0;
            BigDecimal adj = 1.0;
            BigDecimal dsum = 1.0;

            OnStep(x, "exp", 0, sum, 0.0, adj);

            for (int i = 1; ; ++i)
            {
                // calculate power of x
                pow *= x;

                // calculate factoria of an operand index
                fact *= i;

                // calculate next summand
                BigDecimal summand = pow / fact;
                // calculate next approximation of the result
                BigDecimal result = sum + summand;

                // count abs value of the summand
                summand = summand.Abs();

                // change the current result Value
                sum = result;

                // stop if a subscriber cancelled the calculation
                if (OnStep(x, "exp", i, sum, prev, adj))
                    break;

                // calculate abs distance to the previous value
                BigDecimal d = (prev - sum).Abs();

                // stop when the requested precision is reached
                if (d < eps)
                    break;

                // After the sixth term, once the terms stop growing, these extra checks also end
                // the loop.
                if (i > 5 && summand <= dsum)
                {
                    // do two checks
                    if (d.Exponent == sum.Exponent && d.Mantissa == sum.Mantissa.Abs())
                    {
                        break;
                    }

                    BigDecimal d2 = (d - sum).Abs();

                    if (d2 < eps && summand < dsum)
                    {
                        break;
                    }
                }

                prev = sum;
                dsum = summand;

            }

            MathContext.Default = mc_tmp;

            return new BigDecimal(sum, context);
        }

        /// <summary>
        /// Calculates the Natural Logarithm of Integer type with the specified context.
        /// </summary>
        /// <param name="bi"> The n in Log[n].</param>
        /// <param name="context"> Requested precision.</param>
        /// <returns></returns>
        public static BigDecimal Ln(BigInteger bi, MathContext context)
        {
            // The logarithm is defined only for positive integers; 0 or a negative value throws.
            if (bi <= (BigInteger)0)
            {
                throw new ArgumentException();
            }

            if (bi == (BigInteger)1)
            {
                return 0.0;
            }

            // A number of several digits is scaled into [1, 10), so that u below stays well under 1
            // and the series ends in a few hundred terms; the scale comes back as n * ln 10. Ten
            // itself is not scaled, as its series gives that ln 10.
            int n = bi == (BigInteger)10 ? 0 : bi.GetNumberOfDigits10() - 1;
            BigDecimal a = new BigDecimal(bi, -n);
            BigDecimal eps = new BigDecimal(1, -MathContext.Default.Precision);

            // Adds 5 extra digits for the intermediate terms and restores the default after the
            // loop.
            MathContext term_context = new MathContext(context.RoundingMode, context.Precision + 5);
            MathContext mc_tmp = MathContext.Default;

            MathContext.Default = term_context;
            // Uses the series ln a = 2u(1 + u^2/3 + u^4/5 + ...) with u = (a-1)/(a+1); for a = 3,
            // u = 0.5.
            BigDecimal u1 = (a - 1.0) / (a + 1.0);
            BigDecimal sum = 2.0 * u1;
            BigDecimal mt = u1 * u1;
            BigDecimal summand = 1.0;
            BigDecimal result = 1.0;
            BigDecimal previous = 1.0;
            BigInteger k = 1;

            OnStep(a, "ln", 0, result, 0.0, 1);

            for (int i = 1; ; ++i)
            {

                summand *= mt;
                k += 2;
                result += summand / k;

                if (OnStep(a, "ln", i, result, previous, sum))
                    break;

                BigDecimal d = (previous - result).Abs();

                if (d < eps)
                    break;

                previous = result;
            }

            // The default is restored only on normal exit; an exception leaves it changed.
            MathContext.Default = mc_tmp;

            // Multiplies the odd-power sum by 2u to give ln a, then adds back the scale.
            if (n == 0) return sum * result;
            return sum * result + (BigDecimal)n * Ln((BigInteger)10, context);
        }

        /// <summary>
        /// Calculates the Natural Logarithm of Decimal type with the specified context.
        /// </summary>
        /// <param name="x"> The n in Log[n].</param>
        /// <param name="context"> Requested precision.</param>
        /// <returns></returns>
        public static BigDecimal Ln(BigDecimal x, MathContext context)
        {
            if (x <= (BigDecimal)0.0)
            {
                throw new ArgumentException();
            }

            // The Mantissa part should be calculated with more precision
            MathContext dp = new MathContext(context.RoundingMode, context.Precision + 2);
            MathContext mc_tmp = MathContext.Default;
            // Sets the default to two extra digits so the recursive calls and eps pick up that
            // precision.
            MathContext.Default = dp;

            // This math library for BigDecimal type calculates the LN using transformation:
            // ln[a*10^e] = ln[a] + ln[10]*e

            // calculate ln of mantissa
            BigDecimal LnMantissa = Ln(x.Mantissa, dp);

            BigDecimal LnExponent = 0.0;

            if (x.Exponent != 0)
            {
                // calculate the exponent (always integer)
                LnExponent = (BigDecimal)x.Exponent * Ln((BigInteger)10, dp);
            }

            MathContext.Default = mc_tmp;

            return LnMantissa + LnExponent;
        }

        /// <summary>
        /// Calculates cosine with the specified context.
        /// </summary>
        /// <param name="x"> The argument of the cosine function.</param>
        /// <param name="context"> Requested precision.</param>
        /// <returns></returns>
        public static BigDecimal Cos(BigDecimal x, MathContext context)
        {
            // Works with two extra digits and restores the default before returning.
            MathContext dp = new MathContext(context.RoundingMode, context.Precision + 2);
            MathContext mc_tmp = MathContext.Default;
            MathContext.Default = dp;

            BigDecimal eps = new BigDecimal(1, -MathContext.Default.Precision);

            // Cosine is even, so the absolute value gives the same result.
            BigDecimal ab = x.Abs();

            // Reduces the argument to [0, 2*pi] by repeated subtraction, which takes many loops
            // for a large argument.
            BigDecimal th = (BigDecimal)2.0 * context.Pi;

            while (ab > th) ab -= th;

            BigDecimal xs = ab * ab;
            BigDecimal pow = 1.0;
            BigDecimal fac = 1.0;
            BigDecimal sum = 1.0;
            BigDecimal previous = 1.0;

            OnStep(x, "cos", 0, sum, 0.0, 1);

            for (int i = 1; ; ++i)
            {
                // Extends the factorial by two factors, turning (2i-2)! into (2i)!.
                for (int j = 2 * i - 1; j <= 2 * i; ++j)
                {
                    fac *= j;
                }

                pow *= xs;

                BigDecimal summand = pow / fac;

                if (MathLib.IsOdd(i))
                {
                    summand = -summand;
                }

                sum += summand;

                if (OnStep(x, "cos", i, sum, previous, 1))
                    break;

                BigDecimal d = (previous - sum).Abs();

                if (d < eps)
                    break;

                previous = sum;
            }

            MathContext.Default = mc_tmp;

            return sum;
        }

        /// <summary>
        /// Calculates Sine function with the specified context.
        /// </summary>
        /// <param name="x"> The argument of the sin-function</param>
        /// <param name="context"> Requested precision.</param>
        /// <returns></returns>
        public static BigDecimal Sin(BigDecimal x, MathContext context)
        {
            MathContext dp = new MathContext(context.RoundingMode, context.Precision + 2);
            MathContext mc_tmp = MathContext.Default;
            MathContext.Default = dp;


            BigDecimal eps = new BigDecimal(1, -MathContext.Default.Precision);

            BigDecimal ab = x.Abs();

            BigDecimal th = (BigDecimal)2.0 * context.Pi;

            while (ab > th) ab -= th;

            BigDecimal xs = ab * ab;
            BigDecimal pow = ab;
            BigDecimal fac = 1.0;
            BigDecimal sum = ab;
            BigDecimal previous = 0.0;

            OnStep(x, "sin", 0, sum, 0.0, 1);
            for (int i = 1; ; ++i)
            {
                int d = 2 * i;

                // Extends the factorial by two factors, turning (2i-1)! into (2i+1)!.
                fac = fac * d * (d + 1);
                pow *= xs;

                BigDecimal summand = pow / fac;

                if (MathLib.IsOdd(i))
                {
                    summand = -summand;
                }

                sum += summand;

                if (OnStep(x, "sin", i, sum, previous, 1))
                    break;

                BigDecimal p = (previous - sum).Abs();

                if (p < eps)
                    break;

                previous = sum;
            }

            MathContext.Default = mc_tmp;

            // sine is odd: restore the sign of the argument
            if (x < (BigDecimal)0.0)
            {
                sum = -sum;
            }

            return sum;
        }

        /// <summary>
        /// Returns true when a subscriber sets Cancel; with no subscriber it returns false. The
        /// handler is copied to a local so a concurrent unsubscribe cannot null it mid-check.
        /// </summary>
        private static bool OnStep(BigDecimal x, string function, int step, BigDecimal approximation, BigDecimal prev, BigDecimal adjustment)
        {
            EventHandler<ApproximationStepEventArgs> Step = TaylorApproximations.Step;

            if (Step != null)
            {
                if (adjustment != (BigDecimal)1.0)
                {
                    // Scales the reported values only; the caller's own sum is unchanged.
                    approximation *= adjustment;
                    prev *= adjustment;
                }

                ApproximationStepEventArgs e = new ApproximationStepEventArgs(x, function, step, approximation, prev);

                Step(null, e);

                return e.Cancel;
            }

            return false;
        }
    }
}
