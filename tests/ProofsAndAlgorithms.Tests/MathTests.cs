using System;
using DALDELIO.Mathematics;
using DALDELIO.Mathematics.NumberTheory;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
	public class MathTests
	{
		[Fact]
		public void BaseConvertsBetweenBases()
		{
			Assert.StartsWith("FF 1000 \n", Run.Program("Base", "255", "4096"));
			Assert.StartsWith("255 2147483647 \n", Run.Program("Base", "-i", "16", "-o", "10", "FF", "7fffffff"));
			Assert.StartsWith("FFFF\n", Run.Program("Base", "-1"));
		}

		[Fact]
		public void CFractPrintsTheContinuedFraction()
		{
			Assert.StartsWith("43/19 = [2; 3, 1, 4]\n", Run.Program("CFract", "43", "19"));
			Assert.StartsWith("86/38 = [2; 3, 1, 4]\n", Run.Program("CFract", "-D", "86", "38"));
		}

		[Fact]
		public void EFractPrintsTheEgyptianFraction()
		{
			Assert.StartsWith("4/13 = 1/4 + 1/18 + 1/468\n", Run.Program("EFract", "4", "13"));
			Assert.Contains("3/7 = 1/3 + 1/14 + 1/42\n", Run.Program("EFract", "-b", "3", "7"));
		}

		[Fact]
		public void FibonacciAndLucasPrintTheirSequences()
		{
			Assert.StartsWith("fib(10) = 55\n0 1 1 2 3 5 8 13 21 34 \n", Run.Program("Fibonacci", "-i", "10", "-l", "10"));
			Assert.StartsWith("lucas(10) = 123\n2 1 3 4 7 11 18 29 47 76 \n", Run.Program("Lucas", "-i", "10", "-l", "10"));
		}

		[Fact]
		public void SigmaSumsTheDivisorsAndRefusesBadNumbers()
		{
			Assert.StartsWith("12 28 56 1 \n", Run.Program("Sigma", "6", "12", "28", "1"));
			string output;
			Assert.Equal(2, Run.Program("Sigma", out output, null, null, "x"));
			Assert.Contains("Invalid number: 'x'", output);
		}

		[Fact]
		public void FractReducesAndRefusesAZeroDenominator()
		{
			Assert.StartsWith("6/4 = 3/2\n", Run.Program("Fract", "6", "4"));
			string output;
			Assert.Equal(2, Run.Program("Fract", out output, null, null, "1", "0"));
			Assert.Contains(new DivideByZeroException().Message, output);
		}

		[Fact]
		public void MersennePrintsTheNumbers()
		{
			Assert.StartsWith("M(5) = 31\nM(31) = 2147483647\nM(64) = 18446744073709551615\n", Run.Program("Mersenne", "5", "31", "64"));
			Assert.StartsWith("M(5)/base 2 = 11111\n", Run.Program("Mersenne", "-b", "5"));
		}

		[Fact]
		public void PrimesPrintsTheIthAndTheFirstPrimes()
		{
			Assert.StartsWith("prime(5) = 11\n2 3 5 7 11 13 17 19 23 29 \n", Run.Program("Primes", "-i", "5", "-l", "10"));
		}

		[Fact]
		public void SquareRootPrintsTheRootAndItsSteps()
		{
			Assert.StartsWith("Sqrt(2) = 1.4142135623 7309504880 \nSqrt(49) = 7\n", Run.Program("SquareRoot", "2", "49"));
			string steps = Run.Program("SquareRoot", "-v", "-i", "4", "-p", "12", "2");
			Assert.Contains("Sqrt(2, step=1) = 1\nSqrt(2, step=2) = 1.5\nSqrt(2, step=3) = 1.4166666666 66\nSqrt(2, step=4) = 1.4142156862 74\n", steps);
		}

		[Fact]
		public void BigIntegerTruncatesDivisionAndParsesRadixes()
		{
			BigInteger q, r;
			BigInteger.Div(-7, 2, out q, out r);
			Assert.Equal(new BigInteger(-3), q);
			Assert.Equal(new BigInteger(-1), r);
			Assert.Equal(new BigInteger(1), new BigInteger(7) % -2);
			Assert.Equal(new BigInteger(-255), new BigInteger("-ff", 16));
			Assert.Equal("-11111111", new BigInteger(-255).ToString(2));
			Assert.Throws<ArithmeticException>(() => new BigInteger("12", 2));
			Assert.Throws<ArithmeticException>(() => new BigInteger("1", 37));
		}

		[Fact]
		public void RationalComparesByValueAndKeepsItsTerms()
		{
			Assert.True(new Rational(2, 4) == new Rational(1, 2));
			Assert.True(new Rational(1, -3) < new Rational(-1, 4));
			Assert.Equal("-2/6", new Rational(2, -6).ToString());
			Assert.Equal("-1/3", new Rational(2, -6).ToString("R"));
			Assert.Throws<DivideByZeroException>(() => new Rational(1, 0));
		}

		[Fact]
		public void PrimesAreNumberedFromOne()
		{
			Assert.Equal(new BigInteger(2), PrimeNumbers.Generator[1]);
			Assert.Equal(new BigInteger(17), PrimeNumbers.Generator.GetAfter(13));
			Assert.Equal(new BigInteger(30), PrimeNumbers.Generator.Product(3));
			Assert.Throws<ArithmeticException>(() => PrimeNumbers.Generator[0]);
		}

		[Fact]
		public void EFractTakesTheDigitOption()
		{
			Assert.Contains("4/13 = 1/4 + 1/26 + 1/52\n", Run.Program("EFract", "-2", "4", "13"));
		}

		[Fact]
		public void BigDecimalSignAppliesToTheWholeNumber()
		{
			Assert.Equal("-1.5", new BigDecimal("-1.5").ToString());
			Assert.Equal("-0.05", new BigDecimal("-0.05").ToString());
			Assert.Equal("-12.005", new BigDecimal("-12.0050").ToString());
			Assert.Equal("-1.5", new BigDecimal(-1.5).ToString());
			Assert.Equal("-50", new BigDecimal("-0.05E3").ToString());
			Assert.Equal("0.00005", new BigDecimal("0.05E-3").ToString());
		}

		[Fact]
		public void BigDecimalKeepsThePrecisionAndRoundsAboveHalfUp()
		{
			Assert.Equal("0.0033333", BigDecimal.Divide(new BigDecimal("1"), new BigDecimal("300"), new MathContext(RoundingModes.HalfUp, 5)).ToString());
			Assert.Equal("1.3", new BigDecimal("1.251", new MathContext(RoundingModes.HalfDown, 2)).ToString());
			Assert.Equal("1.3 1.3 -1.3", new BigDecimal("1.25", new MathContext(RoundingModes.Up, 2)) + " " + new BigDecimal("1.25", new MathContext(RoundingModes.Ceiling, 2))
				+ " " + new BigDecimal("-1.25", new MathContext(RoundingModes.Floor, 2)));
			Assert.Equal("2.718281828", BigDecimal.Exp(new BigDecimal("1"), new MathContext(RoundingModes.HalfUp, 10)).ToString());
			Assert.Equal("3.14159265358979323846264338328", new MathContext(RoundingModes.HalfUp, 30).Pi.ToString());
			Assert.StartsWith("11.723646487", BigDecimal.Log(new BigDecimal("123456.789"), new MathContext(RoundingModes.HalfUp, 12)).ToString());
		}

		[Fact]
		public void ComplexPowerInvGivesTheRootOrItsReciprocal()
		{
			Assert.Equal(2.0, new Complex(8, 0).PowerInv(3).Re);
			Assert.Equal(0.5, new Complex(4, 0).PowerInv(-2).Re);
			Complex none = null;
			Assert.False(new Complex(1, 0) < none);
			Assert.Null(Complex.Min(new Complex(1, 0), none));
			Assert.NotNull(Complex.Max(new Complex(1, 0), none));
			Assert.Equal(1, new Complex(1, 0).CompareTo(none));
		}
	}
}
