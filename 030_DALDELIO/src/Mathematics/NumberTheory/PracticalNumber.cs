using System;
using static DALDELIO.Shared;

namespace DALDELIO.Mathematics.NumberTheory
{
    /// <summary>
    /// Practical number.
    /// </summary>
    public class PracticalNumber : BigInteger
    {
        /// <summary>
        /// Check whether n is practical.
        /// </summary>
        /// <param name="n">Integer n.</param>
        /// <returns>Whether n is practical.</returns>
        public static bool IsPractical(BigInteger n)
        {
            // Zero and negatives are never practical. For 1 the loop never runs, so it counts as
            // practical.
            if (n < 1)
            {
                return false;
            }
            BigInteger[] divisors = n.GetDivisors();
            BigInteger sum = 0;
            for (int i = 0; i < divisors.Length - 1; i++)
            {
                sum += divisors[i];
                // Assumes GetDivisors lists divisors in ascending order. Every amount below the
                // next divisor must be reachable from the smaller ones. For 12 (1,2,3,4,6,12) the
                // running sums 1,3,6,10,16 keep up. For 10 (1,2,5,10) the sum 3 falls short of
                // 5-1.
                if (sum < divisors[i + 1] - 1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Explict cast from long number to PracticalNumber.
        /// </summary>
        /// <param name="n">Long number.</param>
        /// <returns>PracticalNumber number.</returns>
        public static explicit operator PracticalNumber(long n)
        {
            return new PracticalNumber(n);
        }

        /// <summary>
        /// Explict cast from int number to PracticalNumber.
        /// </summary>
        /// <param name="n">Int number.</param>
        /// <returns>PracticalNumber number.</returns>
        public static explicit operator PracticalNumber(int n)
        {
            return new PracticalNumber((long)n);
        }

        /// <summary>
        /// PracticalNumber constructor.
        /// </summary>
        /// <param name="n">Number.</param>
        public PracticalNumber(BigInteger n) : this(n, false)
        {
        }

        /// <summary>
        /// PracticalNumber constructor.
        /// </summary>
        /// <param name="n">Number.</param>
        /// <param name="verified">Whether it has been verified n is practical.</param>
        public PracticalNumber(BigInteger n, bool verified) : base(n)
        {
            // Passing verified=true skips the check, so the caller must already know n is
            // practical.
            if (!verified && !IsPractical(n))
            {
                throw new System.ArithmeticException(Localizer.GetString("DALDELIO.Mathematics.NumberTheory.PracticalNumber.errNotPractical", n));
            }
        }

        /// <summary>
        /// Get divisors of the number so that the total sum equals to the sum.
        /// </summary>
        /// <param name="n">Sum.</param>
        /// <returns>Divisors.</returns>
        public BigInteger[] GetDivisorsSum(BigInteger n)
        {
            System.Collections.Generic.List<BigInteger> result = new System.Collections.Generic.List<BigInteger>();
            BigInteger[] divisors = GetDivisors();
            // Takes divisors greedily from the largest down. For 12 and amount 11 this gives
            // 6,4,1. If the amount exceeds the divisor sum, the leftover stays unused.
            for (int i = divisors.Length - 1; i >= 0 && n > 0; i--)
            {
                if (divisors[i] <= n)
                {
                    result.Add(divisors[i]);
                    n -= divisors[i];
                }
            }
            return BigInteger.GetNumbers(result);
        }
    }
}
